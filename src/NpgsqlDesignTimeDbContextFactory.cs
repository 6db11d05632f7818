using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace Verdict.RuleEngine.EntityFrameworkCore.PostgreSQL;

/// <summary>
/// Design-time factory consumed by EF Core tooling (<c>dotnet ef</c>, Visual Studio,
/// Rider, VS-Code) to create <see cref="RuleEngineDbContext"/> instances without
/// a running application. Reads the connection string from the
/// <c>VERDICT_DB_CONNECTION</c> environment variable; falls back to a localhost
/// default safe for local development only.
/// </summary>
public sealed class NpgsqlDesignTimeDbContextFactory : IDesignTimeDbContextFactory<RuleEngineDbContext>
{
    public RuleEngineDbContext CreateDbContext(string[] args)
    {
        // Only an unset variable falls back to the localhost default; an empty value is passed on
        // and rejected by UseVerdictPostgreSql.
        var connectionString =
            Environment.GetEnvironmentVariable("VERDICT_DB_CONNECTION")
            ?? "Host=localhost;Database=verdict;Username=verdict;Password=verdict";

        // Going through UseVerdictPostgreSql keeps tooling on the same migrations assembly,
        // history table and interceptors as the running application.
        var options = new DbContextOptionsBuilder<RuleEngineDbContext>()
            .UseVerdictPostgreSql(connectionString)
            .Options;

        return new RuleEngineDbContext(options);
    }
}
