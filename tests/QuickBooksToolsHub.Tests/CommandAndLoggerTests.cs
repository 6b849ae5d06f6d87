using System;
using System.IO;
using QuickBooksToolsHub.Command;
using QuickBooksToolsHub.ViewModel;
using Xunit;

namespace QuickBooksToolsHub.Tests
{
    public class CommandAndLoggerTests
    {
        [Fact]
        public void DelegatedCommandExecuteRunsItsMethod()
        {
            bool ran = false;
            DelegatedCommand command = new DelegatedCommand(() => ran = true);

            command.Execute(null);

            Assert.True(ran);
        }

        [Fact]
        public void LoggerWriteAppendsLineNamingClassMethodAndMessage()
        {
            string message = Guid.NewGuid().ToString();

            Logger.write("SomeClass", "SomeMethod", message);

            string[] lines = File.ReadAllLines(Path.Combine(Path.GetTempPath(), "QBToolsHub.log"));
            Assert.Contains(lines, line => line.EndsWith(" SomeClass SomeMethod " + message));
        }
    }
}
