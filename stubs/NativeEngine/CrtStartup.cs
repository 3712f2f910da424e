// Stand-in for the C++/CLI runtime support (not the runtime itself): the <CrtImplementationDetails> types that
// TelveLix.dll's start-up code (msclr/marshal_context.cs) names.
using System;
using System.Collections.Generic;

namespace CrtImplementationDetails
{
    public enum Progress { NotStarted }

    public enum __scrt_native_startup_state { uninitialized }

    public class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message) : base(message) { }
        public ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>A failure while cleaning up after a failed load.</summary>
    public class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>Runs the handlers registered by loaded modules, last first, when the domain unloads or the process exits.</summary>
    public sealed class ModuleUninitializer
    {
        public static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();
        private readonly Stack<EventHandler> m_handlers = new Stack<EventHandler>();

        private ModuleUninitializer()
        {
            AppDomain.CurrentDomain.DomainUnload += SingletonDomainUnload;
            AppDomain.CurrentDomain.ProcessExit += SingletonDomainUnload;
        }

        public void AddHandler(EventHandler handler)
        {
            lock (m_handlers)
                m_handlers.Push(handler);
        }

        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            lock (m_handlers)
            {
                while (m_handlers.Count > 0)
                    m_handlers.Pop()(source, arguments);
            }
        }
    }
}
