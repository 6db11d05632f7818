/*
 * Checks the PostgreSQL store against a real database from the design-time factory: a full migrate
 * and revert, guards against changing stored rows, and refusal of a blank connection string.
 */
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace Verdict.RuleEngine.EntityFrameworkCore.PostgreSQL.Tests;

public class StoreTests
{
    private static RuleEngineDbContext Create() => new NpgsqlDesignTimeDbContextFactory().CreateDbContext([]);

    [Fact]
    public void InitCreatesAndDropsTheTables()
    {
        using var db = Create();
        db.Database.Migrate();
        Assert.Equal(["20260801000000_Init"], db.Database.GetAppliedMigrations());
        // Target "0" reverts every migration, so the query fails because the table is gone, and
        // the last Migrate rebuilds the schema.
        db.Database.Migrate("0");
        Assert.Throws<Npgsql.PostgresException>(() => db.Rulesets.Count());
        db.Database.Migrate();
    }

    [Fact]
    public void GuardsRefuseRewritesOfStoredRows()
    {
        using var db = Create();
        db.Database.Migrate();
        var ruleset = new Ruleset { Id = Guid.NewGuid(), Name = "a" };
        var version = new RulesetVersion(Guid.NewGuid(), ruleset.Id, "{}");
        var entry = new AuditLogEntry(Guid.NewGuid(), "created");
        db.AddRange(version, ruleset, entry);
        db.SaveChanges();
        ruleset.Name = "b";
        // This save succeeds, so ruleset rows stay editable while versions and audit entries do
        // not.
        db.SaveChanges();
        db.Entry(version).Property(v => v.Definition).CurrentValue = "[]";
        Assert.Throws<InvalidOperationException>(() => db.SaveChanges());
        // Reload drops the refused edit so the next save attempts only the audit-entry delete.
        db.Entry(version).Reload();
        db.Remove(entry);
        Assert.Throws<InvalidOperationException>(() => db.SaveChanges());
    }

    [Fact]
    public void BlankConnectionStringIsRefused() =>
        Assert.Throws<ArgumentException>(() => new DbContextOptionsBuilder<RuleEngineDbContext>().UseVerdictPostgreSql(" "));
}
