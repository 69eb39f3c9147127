using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using Eldalix.EverestAPI;

namespace Eldalix.EverNeXtGui
{
    /// <summary>
    /// Example GUI for an engine started with EverNeXt/IsEverNeXt true: serves GUIInterface on
    /// port 65005, prints what the engine sends there, and asks the engine's EngineInterface
    /// (port 65004) for its availability and device state.
    /// </summary>
    internal class Program : IObserver
    {
        public void NotifyServer(string clientcommand)
        {
            Console.WriteLine(clientcommand.Replace(":::", " "));
        }

        private static void Main(string[] args)
        {
            ChannelServices.RegisterChannel(new TcpChannel(65005), false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(EldalixRemoteObject), "GUIInterface", WellKnownObjectMode.Singleton);
            Cache.Attach(new Program());

            EldalixRemoteObject engine = (EldalixRemoteObject)Activator.GetObject(typeof(EldalixRemoteObject), "tcp://127.0.0.1:65004/EngineInterface");
            engine.SetClientCommand("EngineAvailable", "");
            engine.SetClientCommand("CurrentDeviceState", "");
            Thread.Sleep(500);
        }
    }
}
