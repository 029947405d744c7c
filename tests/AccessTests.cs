using Xunit;

namespace Site.Tests
{
    public class AccessTests
    {
        [Fact]
        public void WithoutTokenEveryPageGoesToLogin()
        {
            var site = new Site();
            string page = site.Get("/Home/Index");
            Assert.Equal("/Account/Login", site.LastUri.AbsolutePath);
            Assert.Contains("name=\"username\"", page);
            Assert.Contains("= ?", page);
        }
    }
}
