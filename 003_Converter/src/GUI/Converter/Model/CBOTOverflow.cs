using System;

namespace Converter
{
    /// <summary>
    /// This class passes Command to connected events via delegate.
    /// </summary>

    public class CBOTOverflowEventArg : System.EventArgs
    {
        public Command CurrCommand;
        public CBOTOverflowEventArg(Command CommandParam)
        {
            CurrCommand = CommandParam;
        }
    }

    // Event handeler for Command objects.
    public class CBOTOverflowEvent
    {
        // Event variable that will be invoked.
        public event DBOTOverflowEventHadler BOTOverflowEventHadler;

        // The event trigger function.
        public void OnEvent(Command CommandParam)
        {
            // With no subscribers the event field is null, and invoking it would throw a
            // NullReferenceException.
            if(BOTOverflowEventHadler != null)
            {
                // The argument object is only created when at least one handler is attached.
                CBOTOverflowEventArg LEvent = new CBOTOverflowEventArg(CommandParam);
                BOTOverflowEventHadler(this, LEvent);
            }
        }
    }
}
