/*
 * Checks that a session placed in the city shows the main top bar.
 */
using Xunit;
public class SmokeTests {
	[Fact] public void EntersCity() { var s = GameSession.InCity(); Assert.True(s.Form<cFormMainTop>().IsVisible()); }
}
