/*
 * Converts possibly-missing values into Maybe instances and builds mapping, filtering, combining,
 * fallback and side-effect helpers on the Match and MatchAsync members of Maybe. Bind chooses
 * between the function and a Nothing, Select and Where are Bind plus ToMaybe, and SelectMany and
 * Combine chain Binds, so one missing input makes the whole result Nothing. Results are rewrapped
 * through ToMaybe, so a projection that returns null also yields Nothing rather than a Just
 * holding null. The Do helpers test for the Nothing type directly, so any other Maybe counts as
 * holding a value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace Priberex.DddInfrastructure.Core
{
    public static class MaybeExtensions
    {
        /// <summary>
        /// A null reference or an empty Nullable gives Nothing; a non-nullable value type always
        /// passes the null test, so 0 or default values become Just.
        /// </summary>
        public static Maybe<T> ToMaybe<T>(this T value) =>
            value != null
            ? new Just<T>(value)
            : new Nothing<T>();

        /// <summary>
        /// The parser runs only when the nullable has a value, and its result goes through ToMaybe,
        /// so a parser returning null still gives Nothing.
        /// </summary>
        public static Maybe<T> ToMaybe<T, N>(this N? nullable, Func<N, T> parseFunction)
            where N : struct =>
            nullable.HasValue
            ? parseFunction(nullable.Value).ToMaybe()
            : new Nothing<T>();

        public static Maybe<N> ToMaybe<N>(this N? nullable)
            where N : struct =>
            nullable.ToMaybe(n => n);

        public static Maybe<T> ToMaybe<T, N>(this N nullable, Func<N, T> parseFunction)
            where N : class =>
            nullable is not null
            ? parseFunction(nullable).ToMaybe()
            : new Nothing<T>();

        /// <summary>
        /// Blank input counts as missing: null, empty or whitespace-only text gives Nothing without
        /// calling the parser.
        /// </summary>
        public static Maybe<T> ToMaybe<T>(this string value, Func<string, T> parseFunction) =>
            !string.IsNullOrWhiteSpace(value)
            ? parseFunction(value).ToMaybe()
            : new Nothing<T>();

        /// <summary>
        /// The parser is awaited only for non-blank input, and a null awaited result also gives
        /// Nothing.
        /// </summary>
        public static async Task<Maybe<T>> ToMaybeAsync<T>(this string value, Func<string, Task<T>> parseFunction) =>
            string.IsNullOrWhiteSpace(value)
            ? new Nothing<T>()
            : (await parseFunction(value)).ToMaybe();

        /// <summary>
        /// Whitespace-only text becomes Nothing, and a non-blank string is kept as is, untrimmed.
        /// </summary>
        public static Maybe<string> ToMaybe(this string value) =>
            !string.IsNullOrWhiteSpace(value)
            ? new Just<string>(value)
            : new Nothing<string>();

        /// <summary>
        /// The caller evaluates the alternative before the call, even when a holds a value.
        /// </summary>
        public static B Match<A, B>(this Maybe<A> a, Func<A, B> projection, B alternative) =>
            a.Match(projection, () => alternative);

        public static async Task<B> MatchAsync<A, B>(this Maybe<A> a, Func<A, Task<B>> projection, B alternative) =>
            await a.MatchAsync(projection, () => alternative);

        /// <summary>
        /// Nothing&lt;B&gt; is the alternative, so a missing input never calls func.
        /// </summary>
        public static Maybe<B> Bind<A, B>(this Maybe<A> a, Func<A, Maybe<B>> func) =>
            a.Match(func, new Nothing<B>());

        public static async Task<Maybe<B>> BindAsync<A, B>(this Maybe<A> a, Func<A, Task<Maybe<B>>> funcAsync) =>
            await a.MatchAsync(funcAsync, new Nothing<B>());

        public static A Else<A>(this Maybe<A> a, Func<A> alternativeFunc) =>
            a.Match(aa => aa, alternativeFunc);

        /// <summary>
        /// Flattens one level: Just(Just x) gives Just x, while Just(Nothing) and Nothing both give
        /// Nothing.
        /// </summary>
        public static Maybe<A> Unwrap<A>(this Maybe<Maybe<A>> potentialValue) =>
            potentialValue.Bind(aa => aa);

        /// <summary>
        /// A present value is rewrapped with ToMaybe, and the factory runs only when a is missing.
        /// </summary>
        public static Maybe<A> Else<A>(this Maybe<A> a, Func<Maybe<A>> alternative) =>
            a.Match(aa => aa.ToMaybe(), alternative);

        /// <summary>
        /// Wraps the already computed alternative in a lambda so it can reuse the Func overload.
        /// </summary>
        public static A Else<A>(this Maybe<A> a, A alternative) =>
            a.Else(() => alternative);

        public static Maybe<A> Else<A>(this Maybe<A> a, Maybe<A> alternative) =>
            a.Else(() => alternative);

        /// <summary>
        /// Example: Just 4 with x =&gt; x * 2 gives Just 8; a projection returning null gives
        /// Nothing.
        /// </summary>
        public static Maybe<B> Select<A, B>(this Maybe<A> a, Func<A, B> projection) =>
            a.Bind(aa => projection(aa).ToMaybe());

        public static async Task<Maybe<B>> SelectAsync<A, B>(this Maybe<A> a, Func<A, Task<B>> projection) =>
            await a.BindAsync(async aa => (await projection(aa)).ToMaybe());

        /// <summary>
        /// Enables LINQ query syntax with two from clauses: func runs only when a has a value, and
        /// select only when both values are present.
        /// </summary>
        public static Maybe<C> SelectMany<A, B, C>(this Maybe<A> a, Func<A, Maybe<B>> func, Func<A, B, C> select) =>
            a.Bind(s => func(s).Select(m => select(s, m)));

        public static async Task<Maybe<C>> SelectMany<A, B, C>(this Maybe<A> a, Func<A, Maybe<B>> func, Func<A, B, Task<C>> select) =>
            await a.BindAsync(async s => await func(s).SelectAsync(m => select(s, m)));

        /// <summary>
        /// A failing predicate turns a present value into Nothing; the predicate is never called on
        /// Nothing.
        /// </summary>
        public static Maybe<T> Where<T>(this Maybe<T> value, Func<T, bool> filter) =>
            value.Bind(e => filter(e) ? e.ToMaybe() : new Nothing<T>());

        /// <summary>
        /// b is already evaluated as an argument and the lambda ignores v1; Just 2 and Just 3 with
        /// addition give Just 5, while Nothing for either input gives Nothing.
        /// </summary>
        public static Maybe<C> Combine<A, B, C>(this Maybe<A> a, Maybe<B> b, Func<A, B, C> resultSelector) =>
            a.SelectMany(v1 => b, (v1, v2) => resultSelector(v1, v2));

        /// <summary>
        /// Intermediate pairs are value tuples, which always pass the null test in ToMaybe, so only
        /// a missing input or a null from resultSelector gives Nothing.
        /// </summary>
        public static Maybe<D> Combine<A, B, C, D>(this Maybe<A> a, Maybe<B> b, Maybe<C> c, Func<A, B, C, D> resultSelector) =>
            a.SelectMany(v1 => b, (v1, v2) => (v1, v2))
            .SelectMany(d => c, (e, v3) => resultSelector(e.v1, e.v2, v3));

        public static Maybe<E> Combine<A, B, C, D, E>(this Maybe<A> a, Maybe<B> b, Maybe<C> c, Maybe<D> d,
            Func<A, B, C, D, E> resultSelector) =>
            a.SelectMany(v1 => b, (v1, v2) => (v1, v2))
            .SelectMany(e => c, (m, v3) => (m, v3))
            .SelectMany(n => d, (p, v4) => resultSelector(p.m.v1, p.m.v2, p.v3, v4));

        /// <summary>
        /// Resolves to the SelectMany overload whose selector returns a Task, so resultSelector
        /// runs and is awaited only when both inputs are present.
        /// </summary>
        public static async Task<Maybe<C>> CombineAsync<A, B, C>(this Maybe<A> a, Maybe<B> b, Func<A, B, Task<C>> resultSelector) =>
            await a.SelectMany(v1 => b, (v1, v2) => resultSelector(v1, v2));

        /// <summary>
        /// Same chaining as the synchronous three-input Combine, except that the last step uses the
        /// Task-returning SelectMany and is awaited.
        /// </summary>
        public static async Task<Maybe<D>> Combine<A, B, C, D>(this Maybe<A> a, Maybe<B> b, Maybe<C> c, Func<A, B, C, Task<D>> resultSelector) =>
            await a.SelectMany(v1 => b, (v1, v2) => (v1, v2))
            .SelectMany(d => c, async (e, v3) => await resultSelector(e.v1, e.v2, v3));

        public static async Task<Maybe<E>> CombineAsync<A, B, C, D, E>(this Maybe<A> a, Maybe<B> b, Maybe<C> c, Maybe<D> d,
            Func<A, B, C, D, Task<E>> resultSelector) =>
            await a.SelectMany(v1 => b, (v1, v2) => (v1, v2))
            .SelectMany(e => c, (m, v3) => (m, v3))
            .SelectMany(n => d, async (p, v4) => await resultSelector(p.m.v1, p.m.v2, p.v3, v4));

        /// <summary>
        /// Select is used only for its side effect: the action runs when a value is present and the
        /// returned Maybe is discarded.
        /// </summary>
        public static void IfHasValueDo<A>(this Maybe<A> a, Action<A> hasValueAction) =>
            a.Select(e =>
            {
                hasValueAction(e);
                return e;
            });

        public static void IfHasNotValueDo<A>(this Maybe<A> a, Action noValueAction)
        {
            if (a is Nothing<A>)
            {
                noValueAction();
            }
        }

        /// <summary>
        /// Branches on the Nothing type once and then delegates, so exactly one of the two actions
        /// runs.
        /// </summary>
        public static void Do<A>(this Maybe<A> a, Action<A> hasValueAction, Action noValueAction)
        {
            if (a is Nothing<A>)
            {
                a.IfHasNotValueDo(noValueAction);
            }
            else
            {
                a.IfHasValueDo(hasValueAction);
            }
        }

        /// <summary>
        /// Both branches are async lambdas so Match yields a Task either way; the missing branch
        /// completes at once without calling anything.
        /// </summary>
        public static async Task IfHasValueDoAsync<A>(this Maybe<A> a, Func<A, Task> hasValueAction) =>
            await a.Match(async e =>
            {
                await hasValueAction(e);
            },
            async () =>
            {
                await Task.FromResult(0);
            });

        public static async Task IfHasNotValueDoAsync<A>(this Maybe<A> a, Func<Task> noValueAction)
        {
            if (a is Nothing<A>)
            {
                await noValueAction();
            }
        }

        public static async Task DoAsync<A>(this Maybe<A> a, Func<A, Task> hasValueAction, Func<Task> noValueAction)
        {
            if (a is Nothing<A>)
            {
                await a.IfHasNotValueDoAsync(noValueAction);
            }
            else
            {
                await a.IfHasValueDoAsync(hasValueAction);
            }
        }

        /// <summary>
        /// The synchronous noValueAction runs inline, before the returned Task is produced.
        /// </summary>
        public static async Task DoAsync<A>(this Maybe<A> a, Func<A, Task> hasValueAction, Action noValueAction)
        {
            if (a is Nothing<A>)
            {
                noValueAction();
            }
            else
            {
                await a.IfHasValueDoAsync(hasValueAction);
            }
        }

        /// <summary>
        /// The synchronous hasValueAction completes before the method returns; only noValueAction
        /// is awaited.
        /// </summary>
        public static async Task DoAsync<A>(this Maybe<A> a, Action<A> hasValueAction, Func<Task> noValueAction)
        {
            if (a is Nothing<A>)
            {
                await noValueAction();
            }
            else
            {
                a.IfHasValueDo(hasValueAction);
            }
        }

        /// <summary>
        /// Returns the held value unchanged, or throws InvalidOperationException with the message
        /// No Value when a is Nothing.
        /// </summary>
        [SuppressMessage("Style", "IDE0072:Add missing cases", Justification = "Added base value in case pattern matching fails")]
        public static A ForceGetValue<A>(this Maybe<A> a) =>
            a.Match(e => e, () => throw new InvalidOperationException("No Value"));
    }
}
