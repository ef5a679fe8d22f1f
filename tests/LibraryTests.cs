/*
 * Checks that embedded resources load and that an empty file name is refused. The assembly
 * attribute makes all tests in this assembly run one at a time, which matters because the other
 * tests swap Console streams and share environment variables and the forms file.
 */
using BelviLix.Plugins.Application.Properties;
using BelviLix.Plugins.Solreren.Connection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void ResourcesReadStringsAndImages()
        {
            Assert.Equal("Connecting BelviLix to Solreren", Resources.ProgressbarInfoText);
            // Width is read from the embedded bitmap itself, so the image really has to load.
            Assert.Equal(32, Resources.help_32.Width);
        }

        [Fact]
        public void OpenInDefaultBrowserRefusesAnEmptyFileName()
        {
            Assert.False(new WebApplication("http://localhost/").OpenInDefaultBrowser(string.Empty));
        }
    }
}
