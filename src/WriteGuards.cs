using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace Verdict.RuleEngine.EntityFrameworkCore;

/// <summary>Rows never changed once written.</summary>
public interface IImmutable;

/// <summary>Rows never changed nor deleted.</summary>
public interface IAppendOnly;

/// <summary>Refuses saves of <typeparamref name="T"/> rows in these states.</summary>
public abstract class WriteGuard<T>(params EntityState[] refused) : SaveChangesInterceptor where T : class
{
    public override InterceptionResult<int> SavingChanges(DbContextEventData eventData, InterceptionResult<int> result)
    {
        var entry = eventData.Context?.ChangeTracker.Entries<T>().FirstOrDefault(e => refused.Contains(e.State));
        return entry is null ? result
            : throw new InvalidOperationException($"{entry.Metadata.GetTableName()}: {entry.State} refused.");
    }

    public override ValueTask<InterceptionResult<int>> SavingChangesAsync(
        DbContextEventData eventData, InterceptionResult<int> result, CancellationToken cancellationToken = default) =>
        new(SavingChanges(eventData, result));
}

/// <summary>Guards <see cref="IImmutable"/> rows.</summary>
public sealed class ImmutabilityInterceptor() : WriteGuard<IImmutable>(EntityState.Modified);

/// <summary>Guards <see cref="IAppendOnly"/> rows.</summary>
public sealed class AppendOnlyInterceptor() : WriteGuard<IAppendOnly>(EntityState.Modified, EntityState.Deleted);
