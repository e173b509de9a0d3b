/*
 * Absent case of Maybe; prints as the word Nothing.
 */
namespace Priberex.DddInfrastructure.Core;

public class Nothing<T> : Maybe<T>
{
    public override string ToString()
    {
        return "Nothing";
    }
}
