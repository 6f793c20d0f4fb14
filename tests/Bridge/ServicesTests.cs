using System;
using ClientStandIn;
using RaldaVio.Bridge;
using Xunit;

namespace Tests.Bridge
{
    public class ServicesTests : BridgeTest
    {
        [Fact]
        public void Services_AreNullAndSilentWithoutHost_TheHostsWhenSet_AndLogAnErrorWhenMissing()
        {
            Assert.Same(Host.Players, DorranixBridge.PlayersContainer);
            Assert.Same(Host.Net, DorranixBridge.Network);
            Assert.Same(Host.Env, DorranixBridge.Environment);
            Assert.Same(Host.Factory, DorranixBridge.ComponentsFactory);
            Assert.Empty(Logs);

            // Reading Environment and then LocalStorage with no environment yields two log lines:
            // the not-found message and an error entry.
            Host.Env = null;
            Assert.Null(DorranixBridge.Environment);
            Assert.Null(DorranixBridge.LocalStorage);
            Assert.Equal(2, Logs.Count);
            Assert.Contains("[Bridge] environment was not found", Logs[0]);
            Assert.StartsWith("Error: ERROR ", Logs[1]);

            // After detaching, these reads give null and add nothing to the log count.
            PlatformClient.Detach();
            Assert.Null(DorranixBridge.PlayersContainer);
            Assert.Null(DorranixBridge.ComponentsFactory);
            Assert.Equal(2, Logs.Count);
        }

        [Fact]
        public void BridgeDebug_FormatsHeaderMessageAndExceptions()
        {
            DorranixBridgeDebug.Log("head", "a\nb");
            // A null header is replaced by a fixed line placed above the message lines.
            DorranixBridgeDebug.LogWarning(null, "a\nb\nc");
            DorranixBridgeDebug.LogError("only header");
            Exception ex;
            try
            {
                throw new InvalidOperationException("outer", new TimeoutException("inner"));
            }
            catch (Exception caught)
            {
                ex = caught;
            }
            ex.Log("caught");
            // With false as the second argument the message keeps the stack trace lines, which
            // start with "   at ".
            ex.Log("caught long", false);

            Assert.Matches(@"^Log: LOG      \| .+\n\[\n\thead \| a\n\tb\n\]$", Logs[0]);
            Assert.EndsWith("[\n\tHeader of message is null\n\ta\n\tb\n\tc\n]", Logs[1]);
            Assert.Matches(@"^Error: ERROR    \| .+\n\[\n\tonly header\n\]$", Logs[2]);
            Assert.Matches(@"^Exception: Exception: EXCEPTION \| .+\n\[\n\tcaught \| outer\n\tinner\n\]$", Logs[3]);
            Assert.Contains("[\n\tcaught long\n\touter\n\t   at ", Logs[4]);
            // GetMessage is an extension method, so calling it on a null exception returns an
            // empty string rather than throwing.
            Assert.Equal(string.Empty, ((Exception)null).GetMessage(false));
        }
    }
}
