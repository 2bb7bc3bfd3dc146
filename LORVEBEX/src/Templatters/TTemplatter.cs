/*
 * Fills a text template from an object's properties, replacing each brace group in the source with
 * a property value, a formatted value or a nested expansion. Process walks the source with this
 * instance's TParser, copies the literal text between groups into a StringBuilder and resolves
 * each group through GetValue. When a group names a class property, ProcessClassProp runs the
 * group's format as a sub-template. It does so once for a plain object, or once per TCollection
 * item with the item index, so COUNT, ITEMINDEX and ITEMNO resolve. Groups that fail to resolve
 * are written back wrapped in braces.
 */
using System;
using System.Text;

using LORVEBEX.Classes;
using LORVEBEX.Parser;

namespace LORVEBEX.Templatters
{
    public class TTemplatter
    {
        #region TTemplatter service names

        /// <summary>
        /// These service names resolve in GetValue only when the instance has no property of the
        /// same name and a collection index is passed.
        /// </summary>
        public const string ItemCountName = "COUNT";
        public const string ItemIndexName = "ITEMINDEX";
        public const string ItemNoName = "ITEMNO";

        #endregion
        #region protected property Parser

        /// <summary>
        /// There is one parser per instance, and Process reassigns its source on every call. Nested
        /// passes therefore use a new TTemplatter, so they do not replace the source and position
        /// this instance's loop is reading.
        /// </summary>
        private LORVEBEX.Parser.TParser mParser;
        /// <summary>
        /// Only ProcessClassProp sets this, on the inner templatter it creates; on any other
        /// instance it stays 0.
        /// </summary>
        private int mCount;
        protected LORVEBEX.Parser.TParser Parser {
            get { return mParser; }
        }

        #endregion

        public TTemplatter() {
            mParser = new LORVEBEX.Parser.TParser();
        }
        #region public method Process

        public string Process(object aInstance, string aSource) {
            string lResult = null;
            if (Process(aInstance, aSource, ref lResult)) {
                return lResult;
            }
            return null;
        }
        /// <summary>
        /// aResult is assigned only on success; otherwise the caller's value is left unchanged.
        /// </summary>
        public bool Process(object aInstance, string aSource, ref string aResult) {
            bool lResult;
            System.Text.StringBuilder lBuilder = new StringBuilder();
            lResult = Process(aInstance, aSource, lBuilder, -1);
            if (lResult) {
                aResult = lBuilder.ToString();
            }
            return lResult;
        }

        #endregion
        
        #region private method SubProcess

        private bool SubProcess(object aInstance, string aSource, ref string aResult) {
            LORVEBEX.Templatters.TTemplatter lTemplatter = new LORVEBEX.Templatters.TTemplatter();
            return lTemplatter.Process(aInstance, aSource, ref aResult); 
        }

        #endregion
        #region public method Process

        /// <summary>
        /// aIndex is the item's position within a collection pass, or -1 outside one.
        /// </summary>
        public bool Process(object aInstance, string aSource, System.Text.StringBuilder aResult, int aIndex) {
            this.Parser.AssignSource(aSource);
            int lPosition = Parser.Position;
            while (Parser.IsNotEof()) {
                if (Parser.FindToken(@"{")) {
                    // Flushes the literal text between the end of the previous group and the
                    // parser's current position.
                    aResult.Append(Parser.Data.Substring(lPosition, Parser.Position - lPosition));
                    int lOpenBrace;
                    int lColon;
                    string lSource = Parser.SkipValue();
                    lPosition = Parser.Position;
                    lOpenBrace = lSource.IndexOf('{');
                    lColon = lSource.IndexOf(':');

                    string lBuffer = null;
                    bool lResolved = true;
                    // A brace before any colon means a nested template. For example, "a{b}:c" has
                    // its brace at 1 and colon at 4, so it is nested, while "Name:fmt{x}" splits
                    // into the name "Name" and the format "fmt{x}".
                    if (((lOpenBrace >= 0 && lColon < 0)||(lOpenBrace >= 0 && lOpenBrace < lColon))) {
                        // The nested pass runs on a new templatter with index -1, so service names
                        // inside it do not resolve.
                        if (SubProcess(aInstance, lSource, ref lBuffer)) {
                            aResult.Append(LORVEBEX.Strings.Quote(lBuffer, '{', '}'));
                        } else {
                            aResult.Append(LORVEBEX.Strings.Quote(lSource, '{', '}'));
                        }
                    } else {
                        if (lColon >= 0) {
                            lResolved = GetValue(aInstance, lSource.Substring(0, lColon), lSource.Substring(lColon + 1), ref lBuffer, aIndex);
                        } else {
                            lResolved = GetValue(aInstance, lSource, ref lBuffer, aIndex);
                        }
                        if (lResolved) {
                            aResult.Append(lBuffer);
                        } else {
                            // The unresolved group is kept in the output wrapped in braces,
                            // instead of being dropped.
                            aResult.Append(LORVEBEX.Strings.Quote(lSource, '{', '}'));
                        }
                    }
                }
            }
            // Appends the tail after the last group, or the whole text when no group was found.
            aResult.Append(this.Parser.Data.Substring(lPosition, Parser.Position - lPosition));
            return true;
        }

        #endregion
        #region private method ProcessClassProp

        /// <summary>
        /// For an empty collection, aValue becomes an empty string and the call still succeeds.
        /// Every item's expansion is appended to the same builder, so the format is repeated once
        /// per item.
        /// </summary>
        private bool ProcessClassProp(object aInstance, string aFormat, ref string aValue) {
            int lIndex;
            TCollection lTCollection;
            StringBuilder lBuilder = new StringBuilder();
            TTemplatter lTemplatter = new TTemplatter();
            
            lTCollection = aInstance as TCollection;
            bool lResult = lTCollection != null;
            if (lResult) {
                lTemplatter.mCount = lTCollection.Count;
                for (lIndex = 0; lIndex < lTCollection.Count; lIndex++) {
                    lTemplatter.Process(lTCollection[lIndex], aFormat, lBuilder, lIndex);
                }
            } else {
                lResult = lTemplatter.Process(aInstance, aFormat, lBuilder, -1);
            }
            if (lResult) {
                aValue = lBuilder.ToString();
            }
            return lResult;
        }
        
        #endregion
        #region public method GetValue

        /// <summary>
        /// ITEMNO is one-based and ITEMINDEX zero-based; for the first item (aIndex 0), they give
        /// "1" and "0".
        /// </summary>
        public bool GetValue(object aInstance, string aName, ref string aValue, int aIndex) {
            aValue = string.Empty;
            if (aInstance == null) {
                return false;
            }
            // A real property takes priority over the service names, which resolve only inside a
            // collection pass, where aIndex >= 0.
            if (TypInfo.IsPropExists(aInstance, aName, true)) {
                return TypInfo.GetValueProp(aInstance, aName, ref aValue, true);
            }
            if (aIndex >= 0 && aName.Equals(TTemplatter.ItemNoName)) {
                aValue = (aIndex + 1).ToString();
                return true;
            }
            if (aIndex >= 0 && aName.Equals(TTemplatter.ItemIndexName)) {
                aValue = aIndex.ToString();
                return true;
            }
            if (aIndex >= 0 && aName.Equals(TTemplatter.ItemCountName)) {
                aValue = mCount.ToString();
                return true;
            }
            //нет такого свойства
            return false;
        }
        /// <summary>
        /// A class property takes precedence. Otherwise the scalar value is looked up, and DoFormat
        /// runs only if that lookup succeeds, because the &amp;&amp; short-circuits.
        /// </summary>
        public bool GetValue(object aInstance, string aName, string aFormat, ref string aValue, int aIndex) {
            if (TypInfo.IsClassProp(aInstance, aName, true)) {
                return ProcessClassProp(TypInfo.GetClassProp(aInstance, aName, true), aFormat, ref aValue);
            }
            return GetValue(aInstance, aName, ref aValue, aIndex) && DoFormat(aInstance, aFormat, ref aValue, aIndex);
        }
        public bool GetValue(object aInstance, string aName, string aFormat, ref string aValue) {
            return GetValue(aInstance, aName, aFormat, ref aValue, -1); 
        }

        #endregion
        #region public method DoFormat
        
        /// <summary>
        /// Being virtual, this is the point where a subclass can change how a resolved value is
        /// formatted.
        /// </summary>
        public virtual bool DoFormat(object aInstance, string aFormat, ref string aValue, int aIndex) {
            aValue = aValue.ToString();
            return Formats.Format(aFormat, ref aValue);  
        }
        public bool DoFormat(object aInstance, string aFormat, ref string aValue) {
            return DoFormat(aInstance, aFormat, ref aValue, -1);
        }
        
        #endregion
 
    }
}
