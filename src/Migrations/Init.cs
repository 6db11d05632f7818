using Microsoft.EntityFrameworkCore.Migrations;

namespace Verdict.RuleEngine.EntityFrameworkCore.PostgreSQL.Migrations;

/// <inheritdoc />
public partial class Init : Migration
{
    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Every drop targets the rule_engine schema.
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

        // connectors is dropped only after connector_versions, so keep any table that may point at
        // it above this call.
        migrationBuilder.DropTable(
            name: "connectors",
            schema: "rule_engine");

        // rulesets goes last, after ruleset_versions and ruleset_test_runs; moving it earlier
        // changes the drop order that the calls above keep.
        migrationBuilder.DropTable(
            name: "rulesets",
            schema: "rule_engine");
    }
}
