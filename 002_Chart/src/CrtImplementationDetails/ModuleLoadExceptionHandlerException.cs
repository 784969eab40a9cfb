/*
 * Extends the load exception with a second, nested exception kept beside the inner one, serialized
 * under the key NestedException and printed by ToString as separate primary and nested sections.
 */
namespace CrtImplementationDetails
{
    using System;
    using System.Runtime.Serialization;
    using System.Security;
    using System.Security.Permissions;

    [Serializable]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        // Methods
        protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reads the key written by GetObjectData; if the two names differ, GetValue throws
            // SerializationException during deserialization.
            this.NestedException = (Exception)info.GetValue("NestedException", typeof(Exception));
        }

        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
        {
            this.NestedException = nestedException;
        }

        [SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Stored with declared type Exception so a null nested exception can still be written
            // and read back as null.
            info.AddValue("NestedException", this.NestedException, typeof(Exception));
        }

        public override string ToString()
        {
            string text;
            string text2;
            if (this.InnerException != null)
            {
                text = this.InnerException.ToString();
            }
            else
            {
                text = string.Empty;
            }
            if (this.NestedException != null)
            {
                text2 = this.NestedException.ToString();
            }
            else
            {
                text2 = string.Empty;
            }
            // Worked case: Message "load failed", no inner exception and a nested one give a line
            // with the runtime type name and "load failed", an empty primary section, then the
            // nested exception's ToString between the nested markers; a null message or missing
            // exception becomes an empty string.
            return string.Format(ModuleLoadExceptionHandlerException.formatString, new object[] { base.GetType(), (this.Message != null) ? this.Message : string.Empty, (text != null) ? text : string.Empty, (text2 != null) ? text2 : string.Empty });
        }


        // Properties
        public Exception NestedException
        {
            get { return  this.m_pNestedException; }
            set { this.m_pNestedException = value; }
        }


        // Fields
        private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";
        private Exception m_pNestedException;
    }
}
