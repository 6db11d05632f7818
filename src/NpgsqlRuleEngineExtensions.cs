using Microsoft.EntityFrameworkCore;

namespace Verdict.RuleEngine.EntityFrameworkCore.PostgreSQL;

/// <summary>
/// Extension methods that wire up the Verdict.RuleEngine EF Core models and
/// the Npgsql provider.
/// </summary>
public static class NpgsqlRuleEngineExtensions
{
    /// <summary>
    /// Configures the <see cref="DbContextOptionsBuilder"/> for Verdict.RuleEngine
    /// with an Npgsql (PostgreSQL) backend.
    /// </summary>
    public static DbContextOptionsBuilder UseVerdictPostgreSql(
        this DbContextOptionsBuilder builder,
        string connectionString,
        Action<Npgsql.EntityFrameworkCore.PostgreSQL.Infrastructure.NpgsqlDbContextOptionsBuilder>? configure = null)
    {
        ArgumentNullException.ThrowIfNull(builder);
        ArgumentException.ThrowIfNullOrWhiteSpace(connectionString);

        builder.UseNpgsql(connectionString, o =>
        {
            // Migrations are looked up in this provider assembly, not in the assembly that defines
            // the context, so the PostgreSQL migrations must be added to this project.
            o.MigrationsAssembly(typeof(NpgsqlRuleEngineExtensions).Assembly.GetName().Name);
            // The history table sits in the rule_engine schema beside the store's own tables
            // rather than in the default public schema.
            o.MigrationsHistoryTable("__ef_migrations", "rule_engine");
            // Runs after the defaults above, so a caller's configure delegate can override the
            // migrations assembly or history table.
            configure?.Invoke(o);
        });

        // Every context built through this method gets both write guards; a context configured
        // with UseNpgsql directly does not.
        builder.AddInterceptors(new ImmutabilityInterceptor(), new AppendOnlyInterceptor());

        return builder;
    }

    /// <summary>
    /// Generic overload for use with <see cref="DbContextOptionsBuilder{TContext}"/>.
    /// </summary>
    public static DbContextOptionsBuilder<RuleEngineDbContext> UseVerdictPostgreSql(
        this DbContextOptionsBuilder<RuleEngineDbContext> builder,
        string connectionString,
        Action<Npgsql.EntityFrameworkCore.PostgreSQL.Infrastructure.NpgsqlDbContextOptionsBuilder>? configure = null)
    {
        ((DbContextOptionsBuilder)builder).UseVerdictPostgreSql(connectionString, configure);
        // Returns the typed builder so chained calls keep
        // DbContextOptionsBuilder<RuleEngineDbContext> and Options stays typed.
        return builder;
    }
}
