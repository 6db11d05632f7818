namespace Verdict.RuleEngine.EntityFrameworkCore;

/// <summary>A ruleset; it may be renamed.</summary>
public class Ruleset
{
    public Guid Id { get; set; }
    public string Name { get; set; } = "";
}

/// <summary>A connector; it may be renamed.</summary>
public class Connector
{
    public Guid Id { get; set; }
    public string Name { get; set; } = "";
}

/// <summary>A ruleset's definition.</summary>
public record RulesetVersion(Guid Id, Guid RulesetId, string Definition) : IImmutable;

/// <summary>A connector's definition.</summary>
public record ConnectorVersion(Guid Id, Guid ConnectorId, string Definition) : IImmutable;

/// <summary>A contract schema.</summary>
public record ContractSchema(Guid Id, string Name, string Definition) : IImmutable;

/// <summary>A ruleset's test result.</summary>
public record RulesetTestRun(Guid Id, Guid RulesetId, bool Passed) : IAppendOnly;

/// <summary>An execution trace.</summary>
public record ExecutionTrace(Guid Id, string Trace) : IAppendOnly;

/// <summary>A recorded exchange.</summary>
public record RecordedExchange(Guid Id, string Request, string Response) : IAppendOnly;

/// <summary>An audit log entry.</summary>
public record AuditLogEntry(Guid Id, string Action) : IAppendOnly;
