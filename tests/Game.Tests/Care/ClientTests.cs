using System;
using System.Diagnostics;
using System.Threading;
using Care;
using Care.Protocol;
using RelayServer;
using Xunit;

namespace Game.Tests.Care
{
    // Care.Client against the relay stand-in on loopback: register, then a room request answered or timed out.
    public class ClientTests
    {
        static bool Pump(Client client, Func<bool> done, int timeoutMs = 5000)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < timeoutMs)
            {
                client.Update();
                Thread.Sleep(5);
            }
            return done();
        }

        [Fact]
        public void JoiningARoomThatDoesNotExistFails()
        {
            using (var server = new Server(0))
            {
                server.Start();
                var client = new Client("u1");
                client.Connect("127.0.0.1", server.Port, "127.0.0.1", server.Port);
                bool connected = false;
                client.OnConnect += (status, success) => connected = success;
                Assert.True(Pump(client, () => connected));

                Command.SetClient(client);
                var res = Command.JoinRoom("u1", 2, "nowhere");
                bool finished = false;
                res.OnFinished(() => finished = true);
                Assert.True(Pump(client, () => finished));
                Assert.False(res.Success);
                Assert.False(res.Timeout);
                Assert.Equal(4u, res.Status);
                client.Disconnect();
                Command.SetClient(null);
            }
        }
    }
}
