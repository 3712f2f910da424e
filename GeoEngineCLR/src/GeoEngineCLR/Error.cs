using System;

namespace GeoEngineCLR
{
    /// <summary>
    /// An engine failure: its message and the engine status code.
    /// </summary>
    public class Error : Exception
    {
        private readonly uint m_statusCode;

        public Error(string message, uint statusCode)
            : base(message)
        {
            m_statusCode = statusCode;
        }

        public uint StatusCode
        {
            get { return m_statusCode; }
        }
    }
}
