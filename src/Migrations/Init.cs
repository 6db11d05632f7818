/*
 * Creates a "rule_engine" schema with nine tables, each keyed by a Guid id. Three of them
 * (connector_versions, ruleset_test_runs, ruleset_versions) hold foreign keys to connectors or
 * rulesets. Up creates each parent table before any table that references it. Down drops those
 * three child tables before their parents.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Verdict.RuleEngine.EntityFrameworkCore.PostgreSQL.Migrations;

/// <inheritdoc />
[DbContext(typeof(RuleEngineDbContext))]
[Migration("20260801000000_Init")]
public partial class Init : Migration
{
    /// <summary>
    /// Used only by Up; Down spells "rule_engine" out literally, so renaming the schema means
    /// changing both places.
    /// </summary>
    private const string Schema = "rule_engine";

    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Must run before any CreateTable, since every table below is placed in this schema;
        // EnsureSchema creates it only when it does not already exist.
        migrationBuilder.EnsureSchema(Schema);

        // Created before ruleset_test_runs and ruleset_versions, because their foreign keys point
        // at rulesets.id and the referenced table has to exist first.
        migrationBuilder.CreateTable("rulesets",
            table => new { id = table.Column<Guid>(), name = table.Column<string>() },
            Schema, table => table.PrimaryKey("pk_rulesets", x => x.id));

        // Must precede connector_versions, whose foreign key references connectors.id.
        migrationBuilder.CreateTable("connectors",
            table => new { id = table.Column<Guid>(), name = table.Column<string>() },
            Schema, table => table.PrimaryKey("pk_connectors", x => x.id));

        migrationBuilder.CreateTable("audit_log",
            table => new { id = table.Column<Guid>(), action = table.Column<string>() },
            Schema, table => table.PrimaryKey("pk_audit_log", x => x.id));

        migrationBuilder.CreateTable("connector_versions",
            table => new { id = table.Column<Guid>(), connector_id = table.Column<Guid>(), definition = table.Column<string>() },
            Schema, table =>
            {
                table.PrimaryKey("pk_connector_versions", x => x.id);
                // Cascade means deleting a connector row also deletes every connector_versions row
                // whose connector_id matches it.
                table.ForeignKey("fk_connector_versions_connectors_connector_id", x => x.connector_id, "connectors", "id", Schema,
                    onDelete: ReferentialAction.Cascade);
            });

        migrationBuilder.CreateTable("contract_schemas",
            table => new { id = table.Column<Guid>(), name = table.Column<string>(), definition = table.Column<string>() },
            Schema, table => table.PrimaryKey("pk_contract_schemas", x => x.id));

        migrationBuilder.CreateTable("execution_traces",
            table => new { id = table.Column<Guid>(), trace = table.Column<string>() },
            Schema, table => table.PrimaryKey("pk_execution_traces", x => x.id));

        migrationBuilder.CreateTable("recorded_exchanges",
            table => new { id = table.Column<Guid>(), request = table.Column<string>(), response = table.Column<string>() },
            Schema, table => table.PrimaryKey("pk_recorded_exchanges", x => x.id));

        migrationBuilder.CreateTable("ruleset_test_runs",
            table => new { id = table.Column<Guid>(), ruleset_id = table.Column<Guid>(), passed = table.Column<bool>() },
            Schema, table =>
            {
                table.PrimaryKey("pk_ruleset_test_runs", x => x.id);
                // With cascade, removing a ruleset also removes all of its recorded test runs.
                table.ForeignKey("fk_ruleset_test_runs_rulesets_ruleset_id", x => x.ruleset_id, "rulesets", "id", Schema,
                    onDelete: ReferentialAction.Cascade);
            });

        migrationBuilder.CreateTable("ruleset_versions",
            table => new { id = table.Column<Guid>(), ruleset_id = table.Column<Guid>(), definition = table.Column<string>() },
            Schema, table =>
            {
                table.PrimaryKey("pk_ruleset_versions", x => x.id);
                // Also cascades, so deleting one ruleset clears both its test runs and its
                // versions in a single delete.
                table.ForeignKey("fk_ruleset_versions_rulesets_ruleset_id", x => x.ruleset_id, "rulesets", "id", Schema,
                    onDelete: ReferentialAction.Cascade);
            });
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Tables with no foreign keys and the three child tables are dropped first; a parent
        // cannot be dropped while a foreign key still references it.
        migrationBuilder.DropTable(
            name: "audit_log",
            schema: "rule_engine");

        migrationBuilder.DropTable(
            name: "connector_versions",
            schema: "rule_engine");

        migrationBuilder.DropTable(
            name: "contract_schemas",
            schema: "rule_engine");

        migrationBuilder.DropTable(
            name: "execution_traces",
            schema: "rule_engine");

        migrationBuilder.DropTable(
            name: "recorded_exchanges",
            schema: "rule_engine");

        migrationBuilder.DropTable(
            name: "ruleset_test_runs",
            schema: "rule_engine");

        migrationBuilder.DropTable(
            name: "ruleset_versions",
            schema: "rule_engine");

        // Dropped only after connector_versions is gone, because that table's foreign key depends
        // on connectors.
        migrationBuilder.DropTable(
            name: "connectors",
            schema: "rule_engine");

        // Dropped last, after ruleset_test_runs and ruleset_versions, which both reference it.
        migrationBuilder.DropTable(
            name: "rulesets",
            schema: "rule_engine");
    }
}
