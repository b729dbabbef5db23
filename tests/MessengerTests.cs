/*
 * Tests the static Messenger hub. Listeners run in the order they were added, and a removed
 * listener no longer receives broadcasts. Func listeners pass their results to a callback.
 * Broadcasting with no listeners, or with argument types that differ from those already
 * registered, throws InvalidOperationException unless DONT_REQUIRE_LISTENER is passed. Each test
 * removes the listeners it added.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class MessengerTests : Scene
{
    [Fact]
    public void ListenersRunInOrderAndFuncResultsReachReturnCall()
    {
        var calls = new List<string>();
        Action<int, string> first = (n, s) => calls.Add("first " + n + s);
        Action<int, string> second = (n, s) => calls.Add("second " + n + s);
        Messenger<int, string>.AddListener("Hit", first);
        Messenger<int, string>.AddListener("Hit", second);
        Messenger<int, string>.Broadcast("Hit", 3, "x");
        Messenger<int, string>.RemoveListener("Hit", first);
        Messenger<int, string>.Broadcast("Hit", 4, "y");
        Messenger<int, string>.RemoveListener("Hit", second);
        Assert.Equal(new[] { "first 3x", "second 3x", "second 4y" }, calls);

        // Each Func listener's return value is passed to results.Add, in registration order.
        Func<int> one = () => 1, two = () => 2;
        Messenger.AddListener("Count", one);
        Messenger.AddListener("Count", two);
        var results = new List<int>();
        Messenger.Broadcast<int>("Count", results.Add);
        Messenger.RemoveListener("Count", one);
        Messenger.RemoveListener("Count", two);
        Assert.Equal(new[] { 1, 2 }, results);
        // Both Count listeners are gone, so this broadcast succeeds only because of the mode flag.
        Messenger.Broadcast("Count", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    [Fact]
    public void MissingListenerAndOtherArgumentTypesRaiseErrors()
    {
        // No listener for Nobody, so the default mode throws, and the message names the event.
        var error = Assert.Throws<InvalidOperationException>(() => Messenger.Broadcast("Nobody"));
        Assert.Contains("Nobody", error.Message);
        Messenger<float>.Broadcast("Nobody", 1f, MessengerMode.DONT_REQUIRE_LISTENER);

        Action<int> handler = n => { };
        Messenger<int>.AddListener("Typed", handler);
        try
        {
            // Typed is registered with int listeners, so broadcasting or adding with string is
            // expected to throw; finally removes the int handler even when an assertion fails.
            Assert.Throws<InvalidOperationException>(() => Messenger<string>.Broadcast("Typed", "text"));
            Assert.Throws<InvalidOperationException>(() => Messenger<string>.AddListener("Typed", s => { }));
        }
        finally
        {
            Messenger<int>.RemoveListener("Typed", handler);
        }
    }
}
