/*
 * Lazily creates one shared Cache on the first GetInstance call and passes each string assigned to
 * ClientCommand to the static Observer. The setter calls Observer directly, so Attach must run
 * before any assignment.
 */
using System;

namespace Eldalix.EverestAPI
{
    public class Cache
    {
        private static Cache myInstance;

        public static IObserver Observer;

        private Cache()
        {

        }

        public static void Attach(IObserver observer)
        {
            Observer = observer;
        }

        public static Cache GetInstance()
        {
            if(myInstance == null)
            {
                myInstance = new Cache();
            }
            return myInstance;
        }

        public string ClientCommand
        {
            set {
                Observer.NotifyServer(value);
            }
        }
    }
}
