/*
 * Base class for parsers: it holds the source text, a read position and error fields. AssignSource
 * loads the text, and the virtual Parse, Build and Excute steps return false here, leaving their
 * work to subclasses.
 */
namespace LORVEBEX.Parser
{
    public class TParserRoot
    {
        private string mData;
        public string Data
        {
            get { return mData; }
        }

        /// <summary>
        /// Protected so subclasses can advance it while parsing; AssignSource resets it to 0.
        /// </summary>
        protected int mPosition;
        public int Position
        {
            get { return mPosition; }
        }

        private int mErrorPos;
        public int ErrorPos
        {
            get { return mErrorPos; }
        }

        private int mErrorLine;
        public int ErrorLine
        {
            get { return mErrorLine; }
        }

        private int mErrorCode;
        public int ErrorCode
        {
            get { return mErrorCode; }
        }

        private int mErrorCount;
        public int ErrorCount
        {
            get { return mErrorCount; }
        }

        public TParserRoot() : base()
        {
            mData = string.Empty;

            mPosition = 0;

            // Error position and line start at -1, and code and count at 0; nothing in this class
            // changes them later, and AssignSource does not reset them.
            mErrorPos = -1;
            mErrorLine = -1;
            mErrorCode = 0;
            mErrorCount = 0;
        }

        /// <summary>
        /// A null source makes Size throw NullReferenceException, because GetSize reads Length
        /// directly.
        /// </summary>
        public void AssignSource( string aSource )
        {
            mData = aSource;
            mPosition = 0;
        }

        protected virtual bool Parse()
        {
            return false;
        }

        protected virtual bool Build()
        {
            return false;
        }

        protected virtual bool Excute()
        {
            return false;
        }

        public int Size
        {
            get { return GetSize(); }
        }

        protected int GetSize()
        {
            return mData.Length;
        }
    }
}
