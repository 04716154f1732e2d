/*
 * Base for the logic classes. It holds the observer passed at construction and offers an empty
 * RegistNetMessage that subclasses extend with handler bindings. UnRegistNetMessage hands removal
 * to the observer's ClearNetMsgProcessor.
 */
using UnityEngine;
using PrideLor.Client.Network;

namespace PrideLor.Client.Logic
{
    public class BaseLogic
    {
        private NetMsgObserver mNetObserver;
        public BaseLogic(NetMsgObserver netObserver) 
        {
            mNetObserver = netObserver; 
        }

        protected NetMsgObserver NetObserver
        {
            get { return mNetObserver; }
        }

        public virtual void RegistNetMessage()
        { }

        public virtual void UnRegistNetMessage()
        {
            mNetObserver.ClearNetMsgProcessor();
        }
    }
}
