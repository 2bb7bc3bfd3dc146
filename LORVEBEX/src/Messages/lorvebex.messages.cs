namespace LORVEBEX.Messages
{
    using LORVEBEX;
    using System;
    using System.Threading;

    /// <summary>
    /// Represents an abstract class of message, which provides identification, content and result.
    /// </summary>
    [Serializable]
    public class TMessage : IIdentifiable
    {
        /// <summary>
        /// Stored as an int because Thread.VolatileRead and VolatileWrite have no bool overload;
        /// any value above 0 means handled.
        /// </summary>
        private int mHandled;
        private object mResult;
        private Guid mID = Guid.Empty;
        /// <summary>
        /// Data starts as an empty string, not null.
        /// </summary>
        private object mData = string.Empty;

        /// <summary>
        /// Returns a unique identifier.
        /// </summary>
        [Stored]
        public virtual Guid ID
        {
            get
            {
                return this.mID;
            }
            set
            {
                this.mID = value;
            }
        }


        /// <summary>
        /// Gets or sets a message data.
        /// </summary>
        public object Data
        {
            get
            {
                // Volatile access makes a value written on one thread visible to readers on
                // another. It does not make a read followed by a write atomic.
                return Thread.VolatileRead(ref this.mData);
            }
            set
            {
                Thread.VolatileWrite(ref this.mData, value);
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether the message is handled.
        /// Useful for preventing over-handling in CBMH.
        /// </summary>
        public bool Handled
        {
            get
            {
                // Handled can be set on one thread and tested on another without a lock.
                return Thread.VolatileRead(ref this.mHandled) > 0;
            }
            set
            {
                Thread.VolatileWrite(ref this.mHandled, value ? 1 : 0);
            }
        }


        /// <summary>
        /// Gets or sets a message result.
        /// </summary>
        public object Result
        {
            get
            {
                return Thread.VolatileRead(ref this.mResult);
            }
            set
            {
                Thread.VolatileWrite(ref this.mResult, value);
            }
        }


        public TMessage()
        {
        }


        public TMessage(Guid aID)
            : this()
        {
            this.ID = aID;
        }


        public TMessage(Guid aID, object aData)
            : this(aID)
        {
            this.Data = aData;
        }
    }
}
