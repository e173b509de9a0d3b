/*
 * Optional value type: Match runs the projection when the instance is a Just<T> and the
 * alternative otherwise, so Nothing and any other subclass take the alternative.
 */
namespace Priberex.DddInfrastructure.Core;

public abstract class Maybe<T>
{
    public TOut Match<TOut>(Func<T, TOut> valueProjection, Func<TOut> alternativeFunc)
    {
        // Both delegates are checked before either runs, even though only one is used.
        if (valueProjection == null)
            throw new ArgumentNullException(nameof(valueProjection));
        if (alternativeFunc == null)
            throw new ArgumentNullException(nameof(alternativeFunc));

        return this is Just<T> just ? valueProjection(just.Value) : alternativeFunc();
    }

    public async Task<TOut> MatchAsync<TOut>(Func<T, Task<TOut>> valueProjection, Func<TOut> alternativeFunc)
    {
        if (valueProjection == null)
            throw new ArgumentNullException(nameof(valueProjection));
        if (alternativeFunc == null)
            throw new ArgumentNullException(nameof(alternativeFunc));

        return this is Just<T> just ? await valueProjection(just.Value) : alternativeFunc();
    }
}
