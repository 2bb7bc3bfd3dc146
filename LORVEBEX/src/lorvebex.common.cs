namespace LORVEBEX
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Text;
    using System.Reflection;
    using LORVEBEX.Messages;
    using LORVEBEX.Parser;
    using LORVEBEX.Internet;

    /// <summary>
    /// This class is used for serializing and deserializing objects to ansi strings.
    /// The class can write/read only stored properties, marked with the StoredAttribute.
    /// </summary>
    public static class Filer
    {
        /// <summary>
        /// The marker heads the full form, in which the data is nested inside a TWrapper.
        /// </summary>
        private const string cnLORVEBEXMarker = "LORVEBEX";
        /// <summary>
        /// The marker heads the short form written by WriteProperties(object, string[], string), in
        /// which properties are written with no wrapper.
        /// </summary>
        private const string cnLORVEBEXLiteMarker = "LORVEBEX.Lite";


        /// <summary>
        /// Returns the filer class empty wrapper [LORVEBEX.Filer.TWrapper<br></br>{
        /// <br></br>&#160;&#160;Version1.0<br></br>&#160;&#160;Encodingutf-8<br></br>&#160;&#160;DescriptionThe LORVEBEX-format data wrapper<br></br>}<br></br>] as an empty string.
        /// </summary>
        /// <returns>
        /// Returns the filer class empty wrapper [LORVEBEX.Filer.TWrapper<br></br>{
        /// <br></br>&#160;&#160;Version1.0<br></br>&#160;&#160;Encodingutf-8<br></br>&#160;&#160;DescriptionThe LORVEBEX-format data wrapper<br></br>}<br></br>] as an empty string.
        /// </returns>
        public static string GetEmptyDataWrapperAsString()
        {
            // With null, the wrapper's Data is null, so only the wrapper's own stored properties
            // are written.
            return WriteProperties(null);
        }

        #region Strings

        /// <summary>
        /// Reads (deserializes) items of the IList implemented object from an ANSI string source.
        /// </summary>
        /// <para>
        /// This method clears aInstance before reading operation, then restores the items from the string.
        /// <example>
        /// <code>
        /// System.Collections.IList vList = new System.Collections.Generic.List&lt;string/&gt;();
        /// LORVEBEX.Filer.ReadStrings(vList, "[\"String value 1\" \"String value 2\"]");
        /// LORVEBEX.Filer.ReadStrings(vList, "[\"String value 3\" \"String value 4\"]");
        /// </code>
        /// 'vContainer' now has four items in its collection.
        /// </example>
        /// Note that aInstance may be System.Collections implemented object, like as List, Dictionary, etc.
        /// </para>
        /// <param name="aInstance">Instance of IList implemented object.</param>
        /// <param name="aSource">An ANSI string to read from.</param>
        public static void ReadStrings(IList aInstance, string aSource)
        {
            System.String vValue;

            // Prepare aInstance.
            aInstance.Clear();
            // aInstance was already cleared above, so a null or empty source leaves it empty
            // rather than unchanged.
            if (string.IsNullOrEmpty(aSource))
                return;

            TParser vParser = new TParser();
            vParser.AssignSource(aSource);

            while (vParser.IsNotEof())
            {
                // Reading stops at the first point where no further token is found, without
                // raising an error.
                if (!vParser.FindToken())
                    break;

                // Every item is added as a string, whatever the list's item type is.
                vValue = vParser.SkipValue();

                aInstance.Add(vValue);
            }
        }


        /// <summary>
        /// Writes (serializes) an IList implemented object to an ANSI string.
        /// </summary>
        /// <param name="aInstance">Instance of IList implemented object.</param>
        /// <returns>Instance serialized as string.</returns>
        public static string WriteStrings(IList aInstance)
        {
            int i;
            int vLevel = 0;
            StringBuilder vSB = new StringBuilder();

            // Each item becomes one "{value}" line with no name and no surrounding brackets, which
            // is the form ReadStrings reads back. A null item throws NullReferenceException.
            for (i = 0; i < aInstance.Count; i++)
                Filer.WriteValue(vSB, "", aInstance[i].ToString(), vLevel);

            return vSB.ToString();
        }

        #endregion

        #region Properties - Common

        /// <summary>
        /// Serializes vaue of type System.Object using rules for serialization that are
        /// available in LORVEBEX.Filer.
        /// </summary>
        /// <param name="aInstance">An instance of System.Object or its descendants.</param>
        /// <returns>Instance serialized as string.</returns>
        /// <exception cref="System.ArgumentNullException">The method fails if the aInstance is null pointer.</exception>
        public static string Serialize(object aInstance)
        {
            int vLevel = 0;
            StringBuilder vSB = new StringBuilder();

            // The type name is the header and no marker is written; Deserialize reads this form by
            // looking the name up as a type.
            WriteProperties(vSB, aInstance, TypInfo.GetTypeName(aInstance), ref vLevel, null);

            return vSB.ToString();
        }


        /// <summary>
        /// Deserializes string on validating its syntax. The result of the method is instance of System.Object or its descendants.
        /// </summary>
        /// <param name="aSource">An ANSI string to read from.</param>
        /// <returns>Instance serialized as string.</returns>
        public static object Deserialize(string aSource)
        {
            TReader vReader = new TReader();
            return vReader.ReadProperties(aSource);
        }
        #endregion

        #region Properties - Data Wrapper

        /// <summary>
        /// Writes (serializes) all the properties on an object to an ANSI string.
        /// Only stored properties, marked with the <see cref="LORVEBEX.StoredAttribute">Stored</see> attribute are written.
        /// </summary>
        /// <para>
        /// <c>WriteProperties</c> method gets an instance of an object, iterate though all the properties of the object
        /// and builds a string representation of these properties and their values, in the LORVEBEX-Format.<br></br>
        /// If value of the instance is an IList, then its items will be also written.<br></br>
        /// If item type is not mixed, the method will be written as regular items - else the Type names will be added to the string.<br></br>
        /// <br></br>
        /// Example of serialized form of LORVEBEX.Internet.TAddress:<br></br>
        /// <br></br>LORVEBEX<br></br>{&#160;<br></br>&#160;&#160;LORVEBEX.Internet.TAddress<br></br>&#160;&#160;{<br></br>&#160;&#160;&#160;&#160;Host {127.0.0.1}<br></br>&#160;&#160;&#160;&#160;Port {8081}<br></br>&#160;&#160;}<br></br>}<br></br>&#160;
        /// <br></br>Example of a serialized collection with mixed items:
        /// <br></br>LORVEBEX<br></br>{<br></br>&#160;&#160;LORVEBEX.Messages.TMessageHandlers<br></br>&#160;&#160;{
        /// <br></br>&#160;&#160;&#160;&#160;LORVEBEX.Messages.TContextBasedMessageHandler<br></br>&#160;&#160;&#160;&#160;{<br></br>&#160;&#160;&#160;&#160;&#160;&#160;LORVEBEX.Filer.TWrapper<br></br>&#160;&#160;&#160;&#160;&#160;&#160;{<br></br>&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;Version1.0<br></br>&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;Encodingutf-8<br></br>&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;DescriptionThe LORVEBEX-format data wrapper<br></br>&#160;&#160;&#160;&#160;&#160;&#160;}<br></br>&#160;&#160;&#160;&#160;}
        /// <br></br>&#160;&#160;}<br></br>}
        /// </para>
        /// <para>
        /// Pay attention, that the example lacks the EDI, because instance of LORVEBEX.Messages.TMessageHandler
        /// class type has is defined as Virtual (Inheritable).
        /// </para>
        /// <param name="aInstance">An instance of System.Object or its descendants.</param>
        /// <param name="aRootPath">Path for search of undefined BPL/DLL files.</param>
        /// <returns>Instance serialized as string.</returns>
        /// <exception cref="System.ArgumentNullException">The method fails if the aInstance is null pointer.</exception>
        public static string WriteProperties(object aInstance, string aRootPath)
        {
            int vLevel = 0;
            TWrapper vWrapper;
            StringBuilder vSB = new StringBuilder();

            vWrapper = new TWrapper();
            vWrapper.Data = aInstance;
            vWrapper.RootPath = aRootPath;

            // The wrapper sits under the marker, and the instance is written as its nested Data
            // block.
            WriteProperties(vSB, vWrapper, cnLORVEBEXMarker, ref vLevel, aRootPath);

            return vSB.ToString();
        }

        
        /// <summary>
        /// Preserves the call to the WriteProperties(aInstance, null).
        /// </summary>
        /// <param name="aInstance">An instance of System.Object or its descendants.</param>
        /// <returns>Instance serialized as string.</returns>
        /// <exception cref="System.ArgumentNullException">The method fails if the aInstance is null pointer.</exception>
        public static string WriteProperties(object aInstance)
        {
            return WriteProperties(aInstance, null);
        }


        /// <summary>
        /// Writes (serializes) some of the properties on an object to an ANSI string.
        /// Only stored properties, marked with the <see cref="LORVEBEX.StoredAttribute">Stored</see> attribute are written.
        /// </summary>
        /// <param name="aInstance">An instance of System.Object his descendants.</param>
        /// <param name="aProperties">A string array with properties names.</param>
        /// <param name="aRootPath">Path for search of undefined BPL/DLL files.</param>
        /// <returns>Instance serialized as string.</returns>
        public static string WriteProperties(object aInstance, string[] aProperties, string aRootPath)
        {
            int i;
            int vLevel = 0;
            StringBuilder vSB = new StringBuilder();

            // Write header.
            WriteHeader(vSB, cnLORVEBEXLiteMarker, ref vLevel);

            PropertyInfo vPropInfo;
            // A null aInstance throws here. Any public property named in aProperties is written,
            // without checking for Stored, and unknown names are skipped.
            Type vType = aInstance.GetType();
            for (i = 0; i < aProperties.Length; i++)
            {
                vPropInfo = vType.GetProperty(aProperties[i]);
                if (vPropInfo != null)
                    WriteProperty(vSB, aInstance, vPropInfo, ref vLevel, aRootPath);
            }

            // Write footer.
            WriteFooter(vSB, ref vLevel);

            return vSB.ToString();
        }


        #region The Low Level Engine

        #region Simple helpers
        /// <summary>
        /// Increments aLevel by one.
        /// </summary>
        /// <param name="aLevel">A reference to an integer.</param>
        public static void EnterLevel(ref int aLevel) { aLevel++; }


        /// <summary>
        /// Decrements aLevel by one.
        /// </summary>
        /// <param name="aLevel">A reference to an integer.</param>
        public static void LeaveLevel(ref int aLevel) { aLevel--; }


        /// <summary>
        /// Gets the aLevel amount of spaces. Each level has 2 spaces.
        /// </summary>
        /// <param name="aLevel">Current Level.</param>
        /// <returns>The aLevel amount of spaces. Each level has 2 spaces.</returns>
        public static string GetLevelSpaces(int aLevel)
        {
            // Two spaces per level; for example, level 3 gives 6 spaces.
            return new string(' ', aLevel * 2);
        }
        #endregion


        #region Writers

        /// <summary>
        /// Writes a header to an aSB. Header has the following format:
        /// <br></br>&#160;&#160;HeaderName {
        /// </summary>
        /// <param name="aSB">A target string builder.</param>
        /// <param name="aHeader">A name of the header.</param>
        /// <param name="aLevel">Current Level.</param>
        public static void WriteHeader(StringBuilder aSB, string aHeader, ref int aLevel)
        {
            aSB.Append(GetLevelSpaces(aLevel));

            // An empty header writes a bare "{", which is how list items without a type name
            // appear.
            if(!string.IsNullOrEmpty(aHeader))
            {
                aSB.Append(aHeader);
                aSB.Append(" {");
                aSB.Append(Constants.CrLf);
            }
            else
            {
                aSB.Append("{");
                aSB.Append(Constants.CrLf);
            }

            // The level rises after the header, so the contents indent one step deeper;
            // WriteFooter lowers it before writing "}", so the bracket lines up with its header.
            EnterLevel(ref aLevel);
        }


        /// <summary>
        /// Writes a name-value pair property to an aSB. A name-value pair has the following format:
        /// <br></br>&#160;&#160;&#160;&#160;PropName {Value-of-the-Prop}
        /// </summary>
        /// <param name="aSB">A target string builder.</param>
        /// <param name="aName">A name of the header.</param>
        /// <param name="aValue">Value of the property.</param>
        /// <param name="aLevel">Current Level.</param>
        public static void WriteValue(
            StringBuilder aSB, string aName, string aValue, int aLevel)
        {
            // The value is written between the braces as is, with no escaping.
            aSB.Append(GetLevelSpaces(aLevel));

            if (!string.IsNullOrEmpty(aName))
            {
                aSB.Append(aName);
                aSB.Append(" {");
            }
            else
                aSB.Append("{");

            aSB.Append(aValue);
            aSB.Append("}");

            aSB.Append(Constants.CrLf);
        }


        /// <summary>
        /// Writes an raw ANSI string to an aSB.
        /// </summary>
        /// <param name="aSB">A target string builder.</param>
        /// <param name="aValue">Value of the property.</param>
        public static void WriteString(StringBuilder aSB, string aValue)
        {
            aSB.Append(aValue);
        }


        /// <summary>
        /// Writes a LORVEBEX-format footer to an aSB.
        /// </summary>
        /// <param name="aSB">A target string builder.</param>
        /// <param name="aLevel">Current Level.</param>
        public static void WriteFooter(StringBuilder aSB, ref int aLevel)
        {
            LeaveLevel(ref aLevel);
            aSB.Append(GetLevelSpaces(aLevel));

            aSB.Append("}");
            aSB.Append(Constants.CrLf);
        }
        #endregion
        #region Property Writers

        /// <summary>
        /// Writes a name-value pair property to an aSB. A name-value pair has the following format:
        /// <br></br>&#160;&#160;&#160;&#160;PropName {Value-of-the-Prop}
        /// </summary>
        /// <param name="aSB">A target string builder.</param>
        /// <param name="aInstance">An instance of a Property owner.</param>
        /// <param name="aPropName">A name of the Property.</param>
        /// <param name="aLevel">Current Level.</param>
        public static bool WriteProperty(StringBuilder aSB, object aInstance, string aPropName, int aLevel)
        {
            // A null value or empty text writes nothing and returns false, so the property is
            // absent from the output and keeps its existing value on reading.
            object vValue = TypInfo.GetValueProp(aInstance, aPropName, false, true);
            if (vValue == null)
                // Stop writing and exit.
                return false;

            string vText = vValue.ToString();
            if(string.IsNullOrEmpty(vText))
                // Stop writing and exit.
                return false;

            // Write the property.
            WriteValue(aSB, aPropName, vText, aLevel);
            return true;
        }


        /// <summary>
        /// Writes a name-value pair property to an aSB. A name-value pair has the following format:
        /// <br></br>&#160;&#160;&#160;&#160;PropName {Value-of-the-Prop}
        /// </summary>
        /// <para>
        /// If the Property-Type is IClass, the function <b>WriteProperties</b> is hierarchically called.
        /// </para>
        /// <param name="aSB">A target string builder.</param>
        /// <param name="aInstance">An instance of a Property owner.</param>
        /// <param name="aPropInfo">A name of the Property.</param>
        /// <param name="aLevel">Current Level.</param>
        /// <param name="aRootPath">Path for search of undefined BPL/DLL files.</param>
        public static bool WriteProperty(StringBuilder aSB, object aInstance, PropertyInfo aPropInfo, ref int aLevel, string aRootPath)
        {
            if (TypInfo.IsClassProp(aPropInfo))
            {
                // Remembers the length, so a nested object that wrote nothing can be cut back
                // completely, header and footer included.
                int vMarker = aSB.Length;
                // The equality check only skips a property that returns its own owner.
                object vValue = TypInfo.GetClassProp(aInstance, aPropInfo.Name);

                // Prevent infinite recursion.
                if (!aInstance.Equals(vValue))
                    if (!WriteProperties(aSB, vValue, aPropInfo.Name, ref aLevel, aRootPath))
                    {
                        // If nothing was writen - return to the Marker and exit.
                        aSB.Length = vMarker;
                    }
                    else
                        return true;
            }
            else if (WriteProperty(aSB, aInstance, aPropInfo.Name, aLevel))
                return true;

            // False means nothing was written for this property.
            return false;
        }


        /// <summary>
        /// Writes the name-value pair properties to an aSB. The method writes all the fields of aInstance
        /// with the aHeader name.
        /// </summary>
        /// <param name="aSB">A target string builder.</param>
        /// <param name="aInstance">An instance of a Property owner.</param>
        /// <param name="aHeader">Header of properties.</param>
        /// <param name="aLevel">Current Level.</param>
        /// <param name="aRootPath">Path for search of undefined BPL/DLL files.</param>
        public static bool WriteProperties(StringBuilder aSB, object aInstance, string aHeader, ref int aLevel, string aRootPath)
        {
            int vMarker;

            // Nothing is written for null, and false tells the caller to roll back its header.
            if (aInstance == null)
                return false;

            // Write header.
            WriteHeader(aSB, aHeader, ref aLevel);

            // Becomes true once at least one property or item is written; callers use false to
            // erase an empty block.
            bool vResult = false;


            // Write all stored properties.
            PropertyInfo[] vProperties = aInstance.GetType().GetProperties();
            foreach (PropertyInfo vProperty in vProperties)
            {
                // With inherit set to true, Stored on an overridden base property counts too.
                if (vProperty.IsDefined(typeof(StoredAttribute), true))
                    if (WriteProperty(aSB, aInstance, vProperty, ref aLevel, aRootPath))
                    {
                        vResult = true;
                    }
            }

            // Write all IList items.
            if (aInstance is IEnumerable)
            {
                bool vMixCollection;
                IEnumerator vEnumerator;
                object vValue;
                // Stays empty for collections that are not mixed, so each item is written under a
                // bare "{" and the reader takes its type from the list.
                string vItemName = string.Empty;

                // Only mixed collections write an encoded type name before each item, because the
                // reader cannot infer the type of their items.
                vMixCollection = aInstance is ICollection && ((ICollection)aInstance).IsMixCollection;
                vEnumerator = ((IEnumerable)aInstance).GetEnumerator();
                while (vEnumerator.MoveNext())
                {
                    // One marker per item, so only the empty item is removed and the items written
                    // before it stay.
                    vMarker = aSB.Length;
                    vValue = vEnumerator.Current;


                    // Value-type items are written as "{value}" with no header and count as
                    // written output.
                    if (TypInfo.IsValueType(vValue))
                    {
                        Filer.WriteValue(aSB, string.Empty, vValue.ToString(), aLevel);
                        vResult = true;
                        continue;
                    }
                    else
                    {
                        // Fill the VarList of Names.
                        if (vMixCollection)
                            vItemName = Reflection.EncodeTypeName(vValue.GetType(), aRootPath);


                        if (!WriteProperties(
                            aSB,
                            vValue,
                            vItemName,
                            ref aLevel, aRootPath))
                        {
                            // If nothing was writen - return to the Marker and exit.
                            aSB.Length = vMarker;
                        }
                        else
                            vResult = true;
                    }
                }
            }

            // Write footer.
            WriteFooter(aSB, ref aLevel);

            // False causes the caller to remove this whole block, header included.
            return vResult;
        }
        #endregion
        #endregion
        #endregion
        #region Properties - Readers

        /// <summary>
        /// Deserializes the LORVEBEX-data from source string into the aInstance.
        /// </summary>
        /// <param name="aInstance">The instance of an object for filling.</param>
        /// <param name="aSource">A string with LORVEBEX data.</param>
        /// <param name="aRootPath">Path for search of undefined BPL/DLL files.</param>
        /// <returns>Status.</returns>
        public static bool ReadProperties(object aInstance, string aSource, string aRootPath)
        {
            TReader vReader = new TReader();
            return vReader.ReadProperties(aInstance, aSource, aRootPath);
        }


        /// <summary>
        /// Preserves the call to the ReadProperties(aInstance, aSource, null).
        /// </summary>
        /// <param name="aInstance">The instance of an object for filling.</param>
        /// <param name="aSource">A string with LORVEBEX data.</param>
        /// <returns>Status.</returns>
        public static bool ReadProperties(object aInstance, string aSource)
        {
            return ReadProperties(aInstance, aSource, null);
        }
        #endregion
        #region The LORVEBEX-To-String wrappers

        /// <summary>
        /// LORVEBEX-formatted data wrapper.
        /// </summary>
        public class TWrapper
        {
            private string mVersion;
            private string mEncoding;
            private string mDescription;
            private string mRootPath;

            private string mType;
            private object mData;


            #region Properties
            /// <summary>
            /// Gets or sets the file version.
            /// </summary>
            [Stored]
            public string Version
            {
                // Version, Encoding and Description have non-empty defaults, so they are always
                // written and keep even an empty wrapper from being rolled back.
                get { return this.mVersion; }
                set { this.mVersion = value; }
            }


            /// <summary>
            /// Gets or sets the file encoding type. The default value is "utf-8".
            /// </summary>
            [Stored]
            public string Encoding
            {
                get { return this.mEncoding; }
                set { this.mEncoding = value; }
            }


            /// <summary>
            /// Gets or sets the LORVEBEX-format data description.
            /// </summary>
            [Stored]
            public string Description
            {
                get { return this.mDescription; }
                set { this.mDescription = value; }
            }


            /// <summary>
            /// Gets or sets the path. The path is used fot searching undefined BPL/DLL files.
            /// </summary>
            [Stored]
            public string RootPath
            {
                get { return this.mRootPath; }
                set { this.mRootPath = value; }
            }


            /// <summary>
            /// Gets or sets the data object type.
            /// </summary>
            [Stored]
            public string DataType
            {
                // When writing, DataType is always derived from Data. A value read back is stored
                // in mType and does not change Data.
                get { return this.GetDataType(); }
                set { this.SetDataType(value); }
            }


            /// <summary>
            /// Gets or sets the data object.
            /// </summary>
            [Stored]
            public object Data
            {
                get { return this.mData; }
                set { this.mData = value; }
            }
            #endregion


            /// <summary>
            /// Initializes a new instance of the TWrapper class.
            /// </summary>
            public TWrapper()
            {
                this.mVersion = "1.0";
                this.mEncoding = "utf-8";
                this.mDescription = "The LORVEBEX-format data wrapper";
                this.mData = null;
            }


            #region Actual PropertyType Getters and Setters
            /// <summary>
            /// Gets the string type of the data object.
            /// </summary>
            /// <returns>String representations of the data type.</returns>
            private string GetDataType()
            {
                return TypInfo.GetTypeName(this.Data);
            }


            /// <summary>
            /// States the data type for the data object.
            /// </summary>
            /// <param name="aValue">String representation of the data type.</param>
            private void SetDataType(string aValue)
            {
                this.mType = aValue;
            }
            #endregion
        }
        #endregion
        #region The LORVEBEX-To-String readers

        /// <summary>
        /// LORVEBEX-format data wrapper reader.
        /// </summary>
        public class TReader
        {
            #region Attributes
            /// <summary>
            /// LORVEBEX language parser.
            /// </summary>
            protected TParser mParser;
            #endregion


            /// <summary>
            /// Initializes a new instance of the TReader class.
            /// </summary>
            public TReader()
            {
                // One parser per reader, rebound by every public ReadProperties call, so one
                // TReader must not be used by two threads at the same time.
                this.mParser = new TParser();
            }


            /// <summary>
            /// Only a type with stored properties or a list is created from a name in the text.
            /// </summary>
            private static bool IsStoredType(Type aType)
            {
                // A type qualifies if it is a list or has at least one Stored property. For
                // example, TAddress qualifies, while string does not.
                return typeof(IList).IsAssignableFrom(aType) || Array.Exists(aType.GetProperties(), vProp => vProp.IsDefined(typeof(StoredAttribute), true));
            }


            #region Special Methods
            /// <summary>
            /// Deserializes the LORVEBEX-data from source string and automatically creates the object of the required type.
            /// </summary>
            /// <param name="aSource">A source string.</param>
            /// <param name="aRootPath">Path for search of undefined BPL/DLL files.</param>
            /// <returns>The object, which had been serialized in the source string.</returns>
            public object ReadProperties(string aSource, string aRootPath)
            {
                // A null or empty source returns null without parsing.
                if (string.IsNullOrEmpty(aSource))
                    return null;

                // Bind source code.
                this.mParser.AssignSource(aSource);

                // Find the type of the object-file.
                this.mParser.IsIdent(EExceptionKind.peIdentifierIsExpected);
                // The first identifier is the type name, as written by Serialize.
                string vTypeName = this.mParser.SkipIdent();
                
                Type vType;
                vType = Reflection.FindType(vTypeName, aRootPath);

                // Only a type with stored properties or a list is created, so the text cannot make any other type.
                if ((vType == null) || !IsStoredType(vType))
                    throw new System.InvalidOperationException("LORVEBEX.Filer.TReader: class [" + vTypeName + "] not found or not stored.");


                object vInstance;
                // The instance is created before any property is read, and is then filled in
                // place.
                vInstance = Reflection.CreateClass(vType);

                // Read properties of the type.
                this.ReadProperties(vInstance, aRootPath);

                return vInstance;
            }


            /// <summary>
            /// Preserves the call to ReadProperties(string, null).
            /// </summary>
            /// <param name="aSource">A source string.</param>
            /// <returns>The object, which had been serialized in the source string.</returns>
            public object ReadProperties(string aSource)
            {
                return this.ReadProperties(aSource, null);
            }


            /// <summary>
            /// Deserializes the LORVEBEX-data from source string into the aInstance. This method preserves aInstanses only.
            /// The serialized data must have marker. If marker is missing or incorrect then the method will refuse to deserialze
            /// the data.
            /// </summary>
            /// <param name="aInstance">The instance of an object for filling (the must be the same, even though it does not).</param>
            /// <param name="aSource">A string with LORVEBEX data.</param>
            /// <param name="aRootPath">Path for search of undefined BPL/DLL files.</param>
            /// <returns>Status.</returns>
            public bool ReadProperties(object aInstance, string aSource, string aRootPath)
            {
                bool vResult = false;

                // Both early exits return false before the parser is touched.
                if (aInstance == null)
                    return vResult;

                // Only if you have a correct source.
                if (string.IsNullOrEmpty(aSource))
                    return vResult;

                // Bind source code.
                this.mParser.AssignSource(aSource);

                // Begin to read properties from the source.
                if (this.mParser.TokenIs(cnLORVEBEXLiteMarker))
                {
                    // Cut the LiteMarker.
                    this.mParser.SkipToken();
                    // In the short form, properties go straight into aInstance.
                    vResult = this.ReadProperties(aInstance, aRootPath);
                }
                else if (this.mParser.TokenIs(cnLORVEBEXMarker, EExceptionKind.peTokenIsExpected))
                {
                    // Cut the Marker.
                    this.mParser.SkipToken();
                    // Data already points at aInstance, so reading the Data block fills aInstance
                    // through the wrapper. The wrapper's own values read from the text are
                    // dropped.
                    TWrapper vWrapper = new TWrapper();
                    vWrapper.Data = aInstance;
                    vResult = this.ReadProperties(vWrapper, aRootPath);
                }
                // Stays false only when neither branch ran.
                return vResult;
            }
            #endregion


            #region Low level reader

            /// <summary>
            /// Deserializes the LORVEBEX-data from source string into the aInstance.
            /// The Wrapper deserialization is done here.
            /// </summary>
            /// <param name="aInstance">The instance of an object for filling.</param>
            /// <param name="aRootPath">Path for search of undefined BPL/DLL files.</param>
            /// <returns>Status.</returns>
            protected bool ReadProperties(object aInstance, string aRootPath)
            {
                // Read the open-bracket sign.
                this.mParser.TokenIs("{", EExceptionKind.peBracketIsExpected);
                // Every block, including the outermost one, must open with "{".
                this.mParser.SkipToken();


                string vPropName;
                object vItem;

                Type vType;
                // A non-null list switches the loop to item reading, where text that is not a
                // property name is taken as an item.
                IList vList = aInstance as IList;

                ICollection vCol;


                // Reaching the end of the input without "}" leaves the loop, and the
                // closing-bracket check below then fails.
                while (this.mParser.IsNotEof() && !mParser.TokenIs("}"))
                {
                    // Read the property name.
                    // If the property name is undefined, then it is supposed to be an Item Name.
                    if (vList != null)
                    {
                        vCol = aInstance as ICollection;
                        // In a typed collection, a "{" where a name would stand begins an unnamed
                        // item of the collection's ItemType.
                        if (vCol != null && !vCol.IsMixCollection)
                        {
                            if (mParser.TokenIs("{"))
                            {
                                if (TypInfo.IsValueType(vCol.ItemType))
                                {
                                    vItem = null;
                                    // The value is consumed even when the conversion fails; in
                                    // that case the item is left out without an error.
                                    if (TypInfo.ConvertValue(vCol.ItemType, this.mParser.SkipValue(), ref vItem))
                                        vList.Add(vItem);

                                    continue;
                                }
                                // vCol.Add() supplies the new item, which is filled in place.
                                this.ReadProperties(vCol.Add(), aRootPath);
                                continue;
                            }
                            else
                            {
                                this.mParser.IsIdent(EExceptionKind.peIdentifierIsExpected);
                                vPropName = this.mParser.SkipIdent();
                            }
                        }
                        else
                        {
                            this.mParser.FindToken();
                            // Mixed collections and plain lists allow any text before "{" as a
                            // name, so it is trimmed to the bare name or type name.
                            vPropName =
                                this.mParser.CopyUntilToken("{", EExceptionKind.peTokenIsExpected).Trim();

                            // A plain list's items are written with an empty header and take the list's item type.
                            if (vPropName.Length == 0)
                            {
                                // The item type is the first generic argument. For example,
                                // List<int> gives int, while a non-generic list is read as
                                // strings.
                                vType = vList.GetType().IsGenericType ? vList.GetType().GetGenericArguments()[0] : typeof(string);
                                vItem = null;
                                if (!TypInfo.IsValueType(vType))
                                {
                                    // The item is added before it is filled, so it stays in the
                                    // list even if reading it throws part-way.
                                    vItem = Reflection.CreateInstance(vType, aInstance);
                                    vList.Add(vItem);
                                    this.ReadProperties(vItem, aRootPath);
                                }
                                else if (TypInfo.ConvertValue(vType, this.mParser.SkipValue(), ref vItem))
                                    vList.Add(vItem);
                                continue;
                            }

                            // A defined property is read below, else the name is an item type with stored properties or a list.
                            if (!TypInfo.IsPropExists(aInstance, vPropName))
                            {
                                vType = Reflection.FindType(vPropName, aRootPath);
                                // This failure throws NullReferenceException, not the
                                // InvalidOperationException thrown for the top-level type, so
                                // callers must catch both.
                                if ((vType == null) || !IsStoredType(vType))
                                    throw new NullReferenceException(
                                        "LORVEBEX.Filer.TReader.ReadProperties: Type not found or not stored: [" + vPropName + "]");

                                // Created with aInstance as its owner argument.
                                vItem = Reflection.CreateInstance(vType, aInstance);

                                vList.Add(vItem);

                                this.ReadProperties(vItem, aRootPath);
                                continue;
                            }
                        }
                    }
                    else
                    {
                        // Read the property name if it is an object.
                        this.mParser.IsIdent(EExceptionKind.peIdentifierIsExpected);
                        // Outside lists, every entry must start with an identifier.
                        vPropName = this.mParser.SkipIdent();
                    }



                    // Read the property value only if it is defined as a property.
                    // Else skip the value, which was written in this property.
                    if (TypInfo.IsPropExists(aInstance, vPropName))
                    {
                        // A class property is read into the object it already holds; the property
                        // itself is never reassigned here.
                        if (TypInfo.IsClassProp(aInstance, vPropName))
                        {
                            // Read the property object value.
                            this.ReadProperties(
                                TypInfo.GetClassProp(aInstance, vPropName, false), aRootPath);
                        }
                        else
                        {
                            // Read the property simple type value.
                            TypInfo.SetValueProp(aInstance, vPropName, this.mParser.SkipValue());
                        }
                    }
                    else
                        // Skip the value, which was written in this unexisting property.
                        mParser.SkipValue();
                }

                // Read the close-bracket sign.
                this.mParser.TokenIs("}", EExceptionKind.peBracketIsExpected);
                // Consumes this block's "}", so the caller's loop continues after it.
                this.mParser.SkipToken();

                // Reaching this line always returns true.
                return true;
            }
            #endregion
        }
        #endregion
    }
}
