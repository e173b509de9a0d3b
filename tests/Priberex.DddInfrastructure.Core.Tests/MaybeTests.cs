/*
 * Tests pin down Maybe<T> with its Just and Nothing cases: wrapping values, reading them,
 * transforming, combining, and running side effects. The readonly fields one (Just 1) and none
 * (Nothing<int>) are shared by every test. Many tests pass delegates that throw
 * InvalidOperationException, which proves a branch is never taken. Assert.IsType checks which
 * concrete case a call produced.
 */
namespace Priberex.DddInfrastructure.Core.Tests;

public class MaybeTests
{
    readonly Maybe<int> one = 1.ToMaybe();
    readonly Maybe<int> none = new Nothing<int>();

    [Fact]
    public async Task Possibly_missing_values_are_wrapped()
    {
        Assert.Equal("a", Assert.IsType<Just<string>>("a".ToMaybe()).Value);
        Assert.Equal(7, Assert.IsType<Just<int>>(((int?)7).ToMaybe()).Value);
        // With a selector, the present value is mapped before wrapping: 7 becomes 14.
        Assert.Equal(14, Assert.IsType<Just<int>>(((int?)7).ToMaybe(n => n * 2)).Value);
        Assert.Equal(2, Assert.IsType<Just<int>>(new List<int> { 1, 2 }.ToMaybe(l => l.Count)).Value);
        Assert.Equal(42, Assert.IsType<Just<int>>("42".ToMaybe(int.Parse)).Value);
        // ToMaybeAsync awaits the parser and wraps its result: "3" gives Just 3.
        Assert.Equal(3, Assert.IsType<Just<int>>(await "3".ToMaybeAsync(s => Task.FromResult(int.Parse(s)))).Value);
    }

    [Fact]
    public void Only_a_null_reference_or_an_empty_nullable_is_missing()
    {
        Assert.IsType<Nothing<object>>(((object?)null).ToMaybe());
        Assert.IsType<Nothing<int>>(((int?)null).ToMaybe());
        // A value type holding 0 is Just 0, not missing. Only a null reference or an empty
        // nullable counts as missing.
        Assert.Equal(0, Assert.IsType<Just<int>>(0.ToMaybe()).Value);
    }

    [Fact]
    public async Task Blank_text_is_not_parsed_and_a_null_parse_is_missing()
    {
        // The parser throws if it is ever called, so the loop proves that null, empty and
        // whitespace-only text give Nothing without parsing. Plain ToMaybe on such text gives
        // Nothing too.
        Func<string, int> parse = _ => throw new InvalidOperationException("parsed");
        foreach (string? text in new[] { null, "", "  " })
        {
            Assert.IsType<Nothing<int>>(text!.ToMaybe(parse));
            Assert.IsType<Nothing<int>>(await text!.ToMaybeAsync(s => Task.FromResult(parse(s))));
            Assert.IsType<Nothing<string>>(text!.ToMaybe());
        }

        // A selector that returns null also gives Nothing, whether the source is a string, a
        // nullable or an object.
        Assert.IsType<Nothing<string>>("x".ToMaybe(_ => (string?)null));
        Assert.IsType<Nothing<string>>(await "x".ToMaybeAsync(_ => Task.FromResult<string?>(null)));
        Assert.IsType<Nothing<string>>(((int?)1).ToMaybe(_ => (string?)null));
        Assert.IsType<Nothing<string>>(new object().ToMaybe(_ => (string?)null));
    }

    [Fact]
    public async Task A_Maybe_is_read()
    {
        Assert.Equal("1", one.Match(v => v.ToString(), () => "none"));
        // The missing case of Match can be given either as a function or as a plain value.
        Assert.Equal("none", none.Match(v => v.ToString(), "none"));
        Assert.Equal(2, await one.MatchAsync(v => Task.FromResult(v * 2), () => 0));
        Assert.Equal(0, await none.MatchAsync(v => Task.FromResult(v * 2), 0));
        Assert.Equal(1, one.Else(9));
        Assert.Equal(9, none.Else(() => 9));
        // Else with a Maybe fallback returns a Maybe, so Nothing falls back to Just 9.
        Assert.Equal(9, none.Else(9.ToMaybe()).ForceGetValue());
        Assert.Equal("1", one.ToString());
        // ToString prints the held value, or "Nothing" when there is none.
        Assert.Equal("Nothing", none.ToString());
    }

    [Fact]
    public async Task Null_delegates_are_rejected_even_when_not_called()
    {
        // A null delegate is rejected even for the branch that would not run: Just with a null
        // missing handler, and Nothing with a null value handler.
        Assert.Throws<ArgumentNullException>(() => one.Match(v => v, null!));
        Assert.Throws<ArgumentNullException>(() => none.Match(null!, () => 0));
        await Assert.ThrowsAsync<ArgumentNullException>(() => one.MatchAsync(v => Task.FromResult(v), null!));
        await Assert.ThrowsAsync<ArgumentNullException>(() => none.MatchAsync<int>(null!, () => 0));
    }

    [Fact]
    public void Fallbacks_run_only_when_the_value_is_missing()
    {
        // Both fallbacks throw if invoked, so one must return its own value without calling them.
        Func<int> value = () => throw new InvalidOperationException("called");
        Func<Maybe<int>> maybe = () => throw new InvalidOperationException("called");
        Assert.Equal(1, one.Else(value));
        Assert.Equal(1, one.Else(maybe).ForceGetValue());
        Assert.Equal(5, none.Else(() => 5.ToMaybe()).ForceGetValue());
        // ForceGetValue on Nothing throws InvalidOperationException with the message "No Value".
        Assert.Equal("No Value", Assert.Throws<InvalidOperationException>(() => none.ForceGetValue()).Message);
    }

    [Fact]
    public async Task A_Maybe_is_transformed_and_queried()
    {
        Assert.Equal(2, one.Bind(v => (v + 1).ToMaybe()).ForceGetValue());
        Assert.Equal(3, (await one.BindAsync(v => Task.FromResult((v + 2).ToMaybe()))).ForceGetValue());
        Assert.Equal("1", one.Select(v => v.ToString()).ForceGetValue());
        Assert.Equal(4, (await one.SelectAsync(v => Task.FromResult(v * 4))).ForceGetValue());
        Assert.Equal(1, one.Where(v => v > 0).ForceGetValue());
        // one.ToMaybe() nests a Maybe inside a Maybe, and Unwrap flattens it back to Just 1.
        Assert.Equal(1, one.ToMaybe().Unwrap().ForceGetValue());
        // Query syntax with two from clauses combines both values: 1 + 2 gives 3.
        Assert.Equal(3, (from a in one from b in 2.ToMaybe() select a + b).ForceGetValue());
    }

    [Fact]
    public void Null_results_failed_filters_and_missing_inputs_give_Nothing()
    {
        // A selector returning null and a failing predicate both give Nothing. On Nothing, the
        // predicate is never called.
        Assert.IsType<Nothing<string>>(one.Select(_ => (string?)null));
        Assert.IsType<Nothing<int>>(one.Where(v => v > 1));
        Assert.IsType<Nothing<int>>(none.Where(_ => throw new InvalidOperationException("called")));
        Assert.IsType<Nothing<int>>(none.ToMaybe().Unwrap());
        Assert.IsType<Nothing<int>>(from a in one from b in none select a + b);
    }

    [Fact]
    public async Task Maybes_are_combined()
    {
        Assert.Equal(2, one.Combine(one, (a, b) => a + b).ForceGetValue());
        Assert.Equal(3, one.Combine(one, one, (a, b, c) => a + b + c).ForceGetValue());
        Assert.Equal(4, one.Combine(one, one, one, (a, b, c, d) => a + b + c + d).ForceGetValue());
        Assert.Equal(2, (await one.CombineAsync(one, (a, b) => Task.FromResult(a + b))).ForceGetValue());
        // The three-input overload is named Combine, not CombineAsync, yet it takes a
        // Task-returning selector and its result is awaited.
        Assert.Equal(3, (await one.Combine(one, one, (a, b, c) => Task.FromResult(a + b + c))).ForceGetValue());
        Assert.Equal(4, (await one.CombineAsync(one, one, one, (a, b, c, d) => Task.FromResult(a + b + c + d))).ForceGetValue());
    }

    [Fact]
    public async Task A_missing_input_gives_Nothing_without_calling_the_selector()
    {
        // The selectors throw if called, so every call with a none input must return Nothing
        // without running them.
        Func<int, int, int> two = (_, _) => throw new InvalidOperationException("called");
        Func<int, int, int, int> three = (_, _, _) => throw new InvalidOperationException("called");
        Func<int, int, int, int, int> four = (_, _, _, _) => throw new InvalidOperationException("called");
        Assert.IsType<Nothing<int>>(one.Combine(none, two));
        Assert.IsType<Nothing<int>>(none.Combine(one, one, three));
        Assert.IsType<Nothing<int>>(one.Combine(one, one, none, four));
        Assert.IsType<Nothing<int>>(await one.CombineAsync(none, (a, b) => Task.FromResult(two(a, b))));
        Assert.IsType<Nothing<int>>(await one.Combine(none, one, (a, b, c) => Task.FromResult(three(a, b, c))));
        Assert.IsType<Nothing<int>>(await one.CombineAsync(one, none, one, (a, b, c, d) => Task.FromResult(four(a, b, c, d))));
    }

    [Fact]
    public async Task Side_effects_run_on_the_matching_case()
    {
        var log = new List<string>();
        // Each conditional action runs on its matching case. Awaiting the async ones keeps the log
        // in call order.
        one.IfHasValueDo(v => log.Add($"value {v}"));
        none.IfHasNotValueDo(() => log.Add("none"));
        await one.IfHasValueDoAsync(v => Task.Run(() => log.Add($"async value {v}")));
        await none.IfHasNotValueDoAsync(() => Task.Run(() => log.Add("async none")));
        Assert.Equal(["value 1", "none", "async value 1", "async none"], log);
    }

    [Fact]
    public async Task Exactly_one_of_the_two_actions_runs()
    {
        var log = new List<string>();
        Action<int> value = v => log.Add($"value {v}");
        Action missing = () => log.Add("none");
        Func<int, Task> valueAsync = v => Task.Run(() => value(v));
        Func<Task> missingAsync = () => Task.Run(missing);
        // These four calls target the non-matching case and must log nothing.
        one.IfHasNotValueDo(missing);
        none.IfHasValueDo(value);
        await one.IfHasNotValueDoAsync(missingAsync);
        await none.IfHasValueDoAsync(valueAsync);
        // Do and the three DoAsync overloads, which mix sync and async handlers, run exactly one
        // handler each. one logs "value 1" four times and none then logs "none" four times.
        foreach (var maybe in new[] { one, none })
        {
            maybe.Do(value, missing);
            await maybe.DoAsync(valueAsync, missingAsync);
            await maybe.DoAsync(valueAsync, missing);
            await maybe.DoAsync(value, missingAsync);
        }

        Assert.Equal(["value 1", "value 1", "value 1", "value 1", "none", "none", "none", "none"], log);
    }
}
