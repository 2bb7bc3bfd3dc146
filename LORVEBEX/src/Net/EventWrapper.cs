/*
 * Lets an EventHandler be hooked through a TMarshalByRefObject. The public EventHandler method
 * forwards to the abstract InternalEventHandler, and TEventWrapper implements that by raising
 * OnEvent when it has subscribers.
 */
using LORVEBEX.Classes;

using System;

namespace LORVEBEX.Net
{
	public abstract class TAbstractEventWrapper : TMarshalByRefObject
	{
		protected abstract void InternalEventHandler(object aSender, EventArgs aEventArgs);

		public void EventHandler(object aSender, EventArgs aEventArgs)
		{
			InternalEventHandler(aSender, aEventArgs);
		}
	}
	
	public class TEventWrapper : TAbstractEventWrapper
	{
		public event EventHandler OnEvent;

		public TEventWrapper()
		{
		}

		public TEventWrapper(EventHandler aEventHandler)
			: this()
		{
			OnEvent += aEventHandler;
		}
		
		protected override void InternalEventHandler(object aSender, EventArgs aEventArgs)
		{
			if (OnEvent != null)
				OnEvent(aSender, aEventArgs);
		}
	}
}
