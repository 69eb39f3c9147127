/*
 * Joins command and value as "command:::value" and sets the result on the shared Cache, which
 * notifies its observer.
 */
using System;

namespace Eldalix.EverestAPI
{
    public class EldalixRemoteObject : MarshalByRefObject
    {
        public EldalixRemoteObject()
        {

        }

        public void SetClientCommand(string command, string value)
        {
            Cache.GetInstance().ClientCommand = command + ":::" + value;
               
        }

    }
}
