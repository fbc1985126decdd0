/*
 * Setup hands one client to Command, FastCommand and a new shared Sync, so call it before sending
 * commands.
 */
#pragma warning disable 1591

namespace Care.Protocol {
    public class CommandManager {
        public static Sync Sync;

        static public void Setup(Client client) {
            Command.SetClient(client);
            FastCommand.SetClient(client);
            Sync = new Sync(client);
        }
    }
}
