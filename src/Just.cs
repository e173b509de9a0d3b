/*
 * Present case of Maybe; only this assembly can construct one, as the constructor is internal.
 */
namespace Priberex.DddInfrastructure.Core;

public class Just<T> : Maybe<T>
{
    public T Value { get; init; }

    internal Just(T value)
    {
        Value = value;
    }

    public override string ToString()
    {
        return Value?.ToString() ?? String.Empty;
    }
}
