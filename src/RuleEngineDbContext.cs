/*
 * Maps the rule engine's entities to tables in the rule_engine schema with snake-case names, and
 * links version and test-run rows to their parents by foreign key only.
 */
using Microsoft.EntityFrameworkCore;

namespace Verdict.RuleEngine.EntityFrameworkCore;

/// <summary>The rule engine's store.</summary>
public class RuleEngineDbContext(DbContextOptions<RuleEngineDbContext> options) : DbContext(options)
{
    public DbSet<Ruleset> Rulesets { get; set; }
    public DbSet<RulesetVersion> RulesetVersions { get; set; }
    public DbSet<RulesetTestRun> RulesetTestRuns { get; set; }
    public DbSet<Connector> Connectors { get; set; }
    public DbSet<ConnectorVersion> ConnectorVersions { get; set; }
    public DbSet<ContractSchema> ContractSchemas { get; set; }
    public DbSet<ExecutionTrace> ExecutionTraces { get; set; }
    public DbSet<RecordedExchange> RecordedExchanges { get; set; }
    public DbSet<AuditLogEntry> AuditLog { get; set; }

    /// <summary>
    /// Runs for every instance, so names are snake case whatever options the caller passes in.
    /// </summary>
    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder) =>
        optionsBuilder.UseSnakeCaseNamingConvention();

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.HasDefaultSchema("rule_engine");
        // No navigation properties exist on either side, so only the key columns tie a version or
        // test run to its ruleset and a connector version to its connector.
        modelBuilder.Entity<RulesetVersion>().HasOne<Ruleset>().WithMany().HasForeignKey(v => v.RulesetId);
        modelBuilder.Entity<RulesetTestRun>().HasOne<Ruleset>().WithMany().HasForeignKey(r => r.RulesetId);
        modelBuilder.Entity<ConnectorVersion>().HasOne<Connector>().WithMany().HasForeignKey(v => v.ConnectorId);
    }
}
