using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Lokad.SafetyStock.Common
{
    /// <summary>Exception thrown when validation fails</summary>
    [Serializable]
    public class ValidationException : LokadSafetyStockException
    {
        /// <summary>Initializes a new instance of the <see cref="ValidationException"/> class.</summary>
        public ValidationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="ValidationException"/> class.</summary>
        public ValidationException(string message) : base(message)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="ValidationException"/> class.</summary>
        public ValidationException(Exception innerException) : base(null, innerException)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="ValidationException"/> class.</summary>
        public ValidationException()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="ValidationException"/> class.</summary>
        protected ValidationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>When overridden in a derived class, sets the <see cref="T:System.Runtime.Serialization.SerializationInfo" /> with information about the exception.</summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or destination.</param>
        /// <exception cref="T:System.ArgumentNullException">The <paramref name="info" /> parameter is a null reference (Nothing in Visual Basic). </exception>
        /// <filterpriority>2</filterpriority>
        /// <PermissionSet>
        /// 	<IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="SerializationFormatter" />
        /// </PermissionSet>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // This type adds no fields, so the base class serializes everything and the
            // serialization constructor only passes through. The link demand requires the
            // immediate caller to hold the SerializationFormatter permission. Keep this override
            // and that constructor in step if fields are ever added.
            base.GetObjectData(info, context);
        }
    }
}
