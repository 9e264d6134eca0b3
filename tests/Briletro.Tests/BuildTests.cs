using Xunit;

namespace Briletro.Tests
{
	public class BuildTests
	{
		[Fact]
		public void Placeholder() { Assert.True(true); }
	}
}
