using System;

using Peldetix.Toolbox.Library.Common.Exceptions;
using Peldetix.Toolbox.Library.Common.Eventhandling;
using Peldetix.Toolbox.Library.Driver.DriverEventHandling;

namespace Peldetix.Toolbox.Library.Common
{
    /// <summary>
    /// Provides some generic fire events for standard events in this solution
    /// </summary>
    public static class EventDispatcher
    {
        /// <summary>
        /// Executes an event
        /// </summary>
        /// <param name="handler">Event to execute</param>
        /// <param name="sender">Reference object that will "fire" the event</param>
        public static void fire(EventHandler handler, Object sender)
        {
            try
            {
                // A null handler means no subscribers, so the call is silently skipped and nothing
                // is thrown.
                if (handler != null) handler(sender, EventArgs.Empty);
            }
            catch (Exception e)
            {
                // Any exception a subscriber throws is wrapped in an EventException with the
                // original kept as the inner exception, so callers catch one type whatever the
                // handler threw.
                throw new EventException("EVENT_EXECUTION_FAILED", e);
            }
        }

        /// <summary>
        /// Executes an event
        /// </summary>
        /// <param name="handler">Event to execute</param>
        /// <param name="sender">Reference object that will "fire" the event</param>
        /// <param name="e">Event Arguments</param>
        public static void fire(EventHandler handler, Object sender, EventArgs e)
        {
            try
            {
                // The supplied arguments are passed through unchanged, including null if the
                // caller gave null.
                if (handler != null) handler(sender, e);
            }
            catch (Exception ev)
            {
                // Same wrapping rule as the parameterless overload: handler failures surface only
                // as EventException.
                throw new EventException("EVENT_EXECUTION_FAILED", ev);
            }  
        }

        /// <summary>
        /// Executes an event
        /// </summary>
        /// <typeparam name="T">Event Arguments type</typeparam>
        /// <param name="handler">Event to execute</param>
        /// <param name="sender">Reference object that will "fire" the event</param>
        /// <param name="e">Event Arguments</param>
        public static void fire<T>(EventHandler<T> handler, Object sender, T e) where T : EventArgs
        {
            try
            {
                // With several subscribers, the first one that throws stops the rest of the
                // invocation list from running.
                if (handler != null) handler(sender, e);
            }
            catch (Exception ev)
            {
                throw new EventException("EVENT_EXECUTION_FAILED", ev);
            }
        }

        /// <summary>
        /// Executes an event
        /// </summary>
        /// <param name="handler">Event to execute</param>
        /// <param name="sender">Reference object that will "fire" the event</param>
        /// <param name="data">String data</param>
        public static void fire(EventHandler<StringEventArgs> handler, Object sender, String data)
        {
            try
            {
                // A new StringEventArgs is built for each firing, so handlers never share an
                // argument object between calls.
                if (handler != null) handler(sender, new StringEventArgs(data));
            }
            catch (Exception e)
            {
                throw new EventException("EVENT_EXECUTION_FAILED", e);
            }
        }

        /// <summary>
        /// Executes an event
        /// </summary>
        /// <param name="handler">Event to execute</param>
        /// <param name="sender">Reference object that will "fire" the event</param>
        /// <param name="data">String data</param>
        /// <param name="exception">Exception Information</param>
        public static void fire(EventHandler<StringEventArgs> handler, Object sender, String data, Exception exception)
        {
            try
            {
                // The exception is only carried to handlers as data and is not thrown by this
                // method.
                if (handler != null) handler(sender, new StringEventArgs(data, exception));
            }
            catch (Exception e)
            {
                throw new EventException("EVENT_EXECUTION_FAILED", e);
            }
        }

        /// <summary>
        /// Executes an event
        /// </summary>
        /// <param name="handler">Event to execute</param>
        /// <param name="sender">Reference object that will "fire" the event</param>
        /// <param name="data">Integer data</param>
        public static void fire(EventHandler<IntEventArgs> handler, Object sender, Int32 data)
        {
            try
            {
                // Overload resolution picks this over the generic overload when an Int32 is passed
                // instead of an EventArgs.
                if (handler != null) handler(sender, new IntEventArgs(data));
            }
            catch (Exception e)
            {
                throw new EventException("EVENT_EXECUTION_FAILED", e);
            }
        }

        /// <summary>
        /// Executes an event
        /// </summary>
        /// <param name="handler">Event to execute</param>
        /// <param name="sender">Reference object that will "fire" the event</param>
        /// <param name="data">Integer data</param>
        /// <param name="exception">Exception Information</param>
        public static void fire(EventHandler<IntEventArgs> handler, Object sender, Int32 data, Exception exception)
        {
            try
            {
                // A failure inside a handler replaces the carried exception as the cause of the
                // EventException that is raised.
                if (handler != null) handler(sender, new IntEventArgs(data, exception));
            }
            catch (Exception e)
            {
                throw new EventException("EVENT_EXECUTION_FAILED", e);
            }
        }

        /// <summary>
        /// Executes an event
        /// </summary>
        /// <param name="handler">Event to execute</param>
        /// <param name="sender">Reference object that will "fire" the event</param>
        /// <param name="data">Boolean data</param>
        public static void fire(EventHandler<BooleanEventArgs> handler, Object sender, Boolean data)
        {
            try
            {
                // The failure message key is the same in every overload, so the inner exception is
                // the only way to tell where it came from.
                if (handler != null) handler(sender, new BooleanEventArgs(data));
            }
            catch (Exception e)
            {
                throw new EventException("EVENT_EXECUTION_FAILED", e);
            }
        }

        /// <summary>
        /// Executes an event
        /// </summary>
        /// <param name="handler">Event to execute</param>
        /// <param name="sender">Reference object that will "fire" the event</param>
        /// <param name="data">Boolean data</param>
        /// <param name="exception">Exception Information</param>
        public static void fire(EventHandler<BooleanEventArgs> handler, Object sender, Boolean data, Exception exception)
        {
            try
            {
                if (handler != null) handler(sender, new BooleanEventArgs(data, exception));
            }
            catch (Exception e)
            {
                throw new EventException("EVENT_EXECUTION_FAILED", e);
            }
        }
    }
}
