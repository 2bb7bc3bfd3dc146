using System;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;

using System.Globalization;
using System.Drawing;
using System.IO;

using System.Reflection;

namespace LORVEBEX
{
    #region public static class Tools
    public static class Tools
	{

        #region public static methods

        /// <summary>
        /// Генерирует исключителное состояние
        /// </summary>
        public static void RaiseException(string aMessage) {
            throw new Exception(aMessage);
        }
        /// <summary>
        /// Генерирует исключителное состояние
        /// </summary>
        public static void RaiseException(string aClassName, string aMessage) {
            RaiseException(aClassName + ": " + aMessage);
        }
        /// <summary>
        /// Проверяет ссылку на неразряженный объект
        /// </summary>
        public static bool CheckInstance(Object aInstance, bool aRaiseException) {
            if (aInstance != null) {
                return true;
            } else {
                if (aRaiseException) {
                    RaiseException(Constants.UnassignedInstance);
                }
                return false;
            }
        }
        /// <summary>
        /// Проверяет ссылку на неразряженный объект
        /// </summary>
        public static bool CheckInstance(object aInstance) {
            return CheckInstance(aInstance, true);
        }
        /// <summary>
        /// Возвращает "старшего" в иерархии
        /// </summary>
        public static object GetParent(object aOwner) {
            // Only an object that is both a collection and IOwned is replaced by its Owner;
            // anything else is returned as it is.
            if (aOwner is ICollection && aOwner is IOwned) {
                return (aOwner as IOwned).Owner;
            }
            return aOwner;
        }
        /// <summary>
        /// Возвращает "самого старшего" в иерархии
        /// </summary>
        public static object GetRootParent(object aOwner) {
            object lResult = GetParent(aOwner);
            // The walk moves up through Parent until it reaches a non-IOwned object or a null
            // Parent. A cycle of Parent links would never end.
            while (lResult is IOwned) {
                object lParent = (lResult as IOwned).Parent;
                if (lParent == null) {
                    break;
                }
                lResult = lParent;
            }
            return lResult;
        }
        /// <summary>
        /// Проверка принадлежности класса гиперсемейству
        /// </summary>
        public static bool InheritsFrom(System.Object aInstance, System.Type aParentClass) {
            return aInstance == null ? false : InheritsFrom(aInstance.GetType(), aParentClass);
        }
        /// <summary>
        /// Проверка принадлежности класса гиперсемейству.
        /// </summary>
        /// <param name="aInstance">
        /// Класс объекта для проверки.
        /// </param>
        /// <param name="aParentClass">
        /// Класс предка [= класс гиперсемейства.]. Не равняется Null.
        /// </param>
        /// <returns>
        /// Используется GetInterfaceMap, перехватывается ArgumentException.
        /// </returns>
        public static bool InheritsFrom(System.Type aInstance, System.Type aParentClass) {
            if (aParentClass == null) {
                // A null parent class throws; a null instance only returns false.
                RaiseException("LORVEBEX.Tools.InheritsFrom.aParentClass", Constants.UnassignedInstance);
            }
            if (aInstance == null) {
                return false;
            }
            if (aInstance == aParentClass) {
                return true;
            }
            // For an interface, GetInterfaceMap throws ArgumentException when the type does not
            // implement it; that exception is taken as "not inherited". For classes, IsSubclassOf
            // excludes the type itself, which is handled by the equality check above.
            if (aParentClass.IsInterface) {
                try {
                    aInstance.GetInterfaceMap(aParentClass);
                    return true;
                }
                catch (ArgumentException eException) {
                    return false;
                }
            } else {
                return aInstance.IsSubclassOf(aParentClass);
            }
        }
        /// <summary>
        /// Получает информацию о текущем процессе
        /// </summary>
        public static FileVersionInfo FileVersionInfo() {
            return Process.GetCurrentProcess().MainModule.FileVersionInfo;
        }
        /// <summary>
        /// Получает информацию о сборке
        /// </summary>
        public static FileVersionInfo FileVersionInfo(Assembly aAssembly) {
            return System.Diagnostics.FileVersionInfo.GetVersionInfo(aAssembly.Location);
        }
        /// <summary>
        /// Выбор из троек на основании знака
        /// </summary>
        public static int Iif(int aCondition, int aNegativeValue, int aZeroValue, int aPositiveValue) {
            return aCondition < 0 ? aNegativeValue : aCondition > 0 ? aPositiveValue : aZeroValue;
        }
        /// <summary>
        /// Выбор из пар на основании флага
        /// </summary>
        public static int Iif(bool aCondition, int aTrueValue, int aFalseValue) {
            return aCondition ? aTrueValue : aFalseValue;
        }
        /// <summary>
        /// Выбор из пар на основании флага
        /// </summary>
        public static bool Iif(bool aCondition, bool aTrueValue, bool aFalseValue) {
            return aCondition ? aTrueValue : aFalseValue;
        }
        /// <summary>
        /// Выбор из троек на основании знака
        /// </summary>
        public static char Iif(int aCondition, char aNegativeValue, char aZeroValue, char aPositiveValue) {
            return aCondition < 0 ? aNegativeValue : aCondition > 0 ? aPositiveValue : aZeroValue;
        }
        /// <summary>
        /// Выбор из пар на основании флага
        /// </summary>
        public static char Iif(bool aCondition, char aTrueValue, char aFalseValue) {
            return aCondition ? aTrueValue : aFalseValue;
        }
        /// <summary>
        /// Выбор строки на основании флага
        /// </summary>
        public static string Iif(bool aCondition, string aTrueValue) {
            return aCondition ? aTrueValue : string.Empty;
        }
        /// <summary>
        /// Выбор из пар на основании флага
        /// </summary>
        public static string Iif(bool aCondition, string aTrueValue, string aFalseValue) {
            return aCondition ? aTrueValue : aFalseValue;
        }
        /// <summary>
        /// Выбор из троек на основании знака
        /// </summary>
        public static Color Iif(int aCondition, Color aNegativeValue, Color aZeroValue, Color aPositiveValue) {
            return aCondition < 0 ? aNegativeValue : aCondition > 0 ? aPositiveValue : aZeroValue;
        }
        /// <summary>
        /// Выбор из пар на основании флага
        /// </summary>
        public static Color Iif(bool aCondition, Color aTrueValue, Color aFalseValue) {
            return aCondition ? aTrueValue : aFalseValue;
        }
        /// <summary>
        /// This is the squared distance between two colours in RGB space, with no square root. The
        /// maximum, 3 * 255 * 255 = 195075, fits in an int.
        /// </summary>
        public static int SqrVectorLength(Color aColorA, Color aColorB) {
            return  (aColorA.R - aColorB.R) * (aColorA.R - aColorB.R) +
                    (aColorA.G - aColorB.G) * (aColorA.G - aColorB.G) +
                    (aColorA.B - aColorB.B) * (aColorA.B - aColorB.B);
        }
        /// <summary>
        /// Проверка значения на вхождение в диапазон
        /// </summary>
        public static bool Between(int aValue, int aLeft, int aRight) {
            return aLeft <= aValue && aValue <= aRight;
        }
        /// <summary>
        /// Проверка значения на вхождение в диапазон
        /// </summary>
        public static bool Between(long aValue, long aLeft, long aRight) {
            return aLeft <= aValue && aValue <= aRight;
        }
        /// <summary>
        /// Проверка значения на вхождение в диапазон
        /// </summary>
        public static bool Between(float aValue, float aLeft, float aRight) {
            return aLeft <= aValue && aValue <= aRight;
        }
        /// <summary>
        /// Проверка значения на вхождение в диапазон
        /// </summary>
        public static bool Between(double aValue, double aLeft, double aRight) {
            return aLeft <= aValue && aValue <= aRight;
        }
        /// <summary>
        /// Проверка значения на вхождение в диапазон
        /// </summary>
        public static bool Between(DateTime aValue, DateTime aLeft, DateTime aRight) {
            return aLeft <= aValue && aValue <= aRight;
        }
        /// <summary>
        /// Перемещает значение в диапазон
        /// </summary>
        public static int GetInbound(int aValue, int aLeft, int aRight, int aDefault) {
            // In range, the value is returned unchanged. Otherwise an inverted range (aRight <
            // aLeft) gives aDefault, not a clamp. For float and double, NaN fails every comparison
            // and so comes back as aRight.
            if (Between(aValue, aLeft, aRight)) {
                return aValue;
            }
            if (aRight < aLeft) {
                return aDefault;
            }
            if (aValue < aLeft) {
                return aLeft;
            }
            return aRight;
        }
        /// <summary>
        /// Перемещает значение в диапазон
        /// </summary>
        public static int GetInbound(int aValue, int aLeft, int aRight) {
            // An inverted range makes this overload return -1, which is indistinguishable from a
            // real clamped value of -1.
            return GetInbound(aValue, aLeft, aRight, -1);
        }
        /// <summary>
        /// Перемещает значение в диапазон
        /// </summary>
        public static int GetInbound(int aValue, int aLeft) {
            return GetInbound(aValue, aLeft, Int32.MaxValue);
        }
        /// <summary>
        /// Перемещает значение в диапазон
        /// </summary>
        public static long GetInbound(long aValue, long aLeft, long aRight, long aDefault) {
            if (Between(aValue, aLeft, aRight)) {
                return aValue;
            }
            if (aRight < aLeft) {
                return aDefault;
            }
            if (aValue < aLeft) {
                return aLeft;
            }
            return aRight;
        }
        /// <summary>
        /// Перемещает значение в диапазон
        /// </summary>
        public static long GetInbound(long aValue, long aLeft, long aRight) {
            return GetInbound(aValue, aLeft, aRight, -1);
        }
        /// <summary>
        /// Перемещает значение в диапазон
        /// </summary>
        public static long GetInbound(long aValue, long aLeft) {
            return GetInbound(aValue, aLeft, Int64.MaxValue);
        }
        /// <summary>
        /// Перемещает значение в диапазон
        /// </summary>
        public static float GetInbound(float aValue, float aLeft, float aRight, float aDefault) {
            if (Between(aValue, aLeft, aRight)) {
                return aValue;
            }
            if (aRight < aLeft) {
                return aDefault;
            }
            if (aValue < aLeft) {
                return aLeft;
            }
            return aRight;
        }
        /// <summary>
        /// Перемещает значение в диапазон
        /// </summary>
        public static float GetInbound(float aValue, float aLeft, float aRight) {
            // The default for an inverted range here is float.MinValue.
            return GetInbound(aValue, aLeft, aRight, float.MinValue);
        }
        /// <summary>
        /// Перемещает значение в диапазон
        /// </summary>
        public static float GetInbound(float aValue, float aLeft) {
            return GetInbound(aValue, aLeft, float.MaxValue);
        }
        /// <summary>
        /// Перемещает значение в диапазон
        /// </summary>
        public static double GetInbound(double aValue, double aLeft, double aRight, double aDefault) {
            if (Between(aValue, aLeft, aRight)) {
                return aValue;
            }
            if (aRight < aLeft) {
                return aDefault;
            }
            if (aValue < aLeft) {
                return aLeft;
            }
            return aRight;
        }
        /// <summary>
        /// Перемещает значение в диапазон
        /// </summary>
        public static double GetInbound(double aValue, double aLeft, double aRight) {
            return GetInbound(aValue, aLeft, aRight, double.MinValue);
        }
        /// <summary>
        /// Перемещает значение в диапазон
        /// </summary>
        public static double GetInbound(double aValue, double aLeft) {
            return GetInbound(aValue, aLeft, double.MaxValue);
        }
        /// <summary>
        /// Перемещает значение в диапазон
        /// </summary>
        public static DateTime GetInbound(DateTime aValue, DateTime aLeft, DateTime aRight, DateTime aDefault) {
            if (Between(aValue, aLeft, aRight)) {
                return aValue;
            }
            if (aRight < aLeft) {
                return aDefault;
            }
            if (aValue < aLeft) {
                return aLeft;
            }
            return aRight;
        }
        /// <summary>
        /// Перемещает значение в диапазон
        /// </summary>
        public static DateTime GetInbound(DateTime aValue, DateTime aLeft, DateTime aRight) {
            return GetInbound(aValue, aLeft, aRight, DateTime.MinValue);
        }
        /// <summary>
        /// Перемещает значение в диапазон
        /// </summary>
        public static DateTime GetInbound(DateTime aValue, DateTime aLeft) {
            return GetInbound(aValue, aLeft, DateTime.MaxValue);
        }
        /// <summary>
        /// Проверяет строку на возможность конвертации в Int32
        /// </summary>
        public static bool IsInt32(string aSource) {
            // Parsing uses the current culture. Any exception, including one from a null string,
            // counts as "not a number".
            try {
                Int32.Parse(aSource);
                return true;
            } catch {
                return false;
            }
        }
        /// <summary>
        /// Конвертация в Int32
        /// </summary>
        public static bool TryStrToInt(string aSource, ref int aResult) {
            try {
                aResult = Int32.Parse(aSource);
            } catch {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Конвертация в Int32
        /// </summary>
        public static bool TryStrToUInt(string aSource, ref uint aResult) {
            try {
                aResult = UInt32.Parse(aSource);
            } catch {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Конвертация в Int32
        /// </summary>
        public static bool TryStrToInt(string aSource, ref int aResult, int aDefault) {
            // On failure, aResult is set to aDefault while the method still returns false.
            bool lResult = TryStrToInt(aSource, ref aResult);
            if (!lResult) {
                aResult = aDefault;
            }
            return lResult;
        }
        /// <summary>
        /// Конвертация в Int32
        /// </summary>
        public static int TryStrToInt(string aSource, int aDefault) {
            int lResult = 0;
            TryStrToInt(aSource, ref lResult, aDefault);
            return lResult;
        }
        /// <summary>
        /// Конвертация в UInt64
        /// </summary>
        public static bool TryStrToInt64(string aSource, ref UInt64 aResult) {
            try {
                aResult = UInt64.Parse(aSource);
            } catch {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Конвертация в Единое
        /// </summary>
        public static bool TryStrToFloat(string aSource, ref float aResult) {
            try {
                // Both ',' and '.' are replaced by the current culture's decimal separator, so
                // either one is read as a decimal point. Because every '.' and ',' is replaced,
                // digit-group separators are also read as decimal points, and a second separator
                // makes the parse fail.
                aResult = float.Parse(aSource.Replace(",", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator).Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
            } catch {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Конвертация в Единое
        /// </summary>
        public static bool TryStrToFloat(string aSource, ref float aResult, float aDefault) {
            bool lResult = TryStrToFloat(aSource, ref aResult);
            if (!lResult) {
                aResult = aDefault;
            }
            return lResult;
        }
        /// <summary>
        /// Конвертация в Единое
        /// </summary>
        public static float TryStrToFloat(string aSource, float aDefault) {
            float lResult = 0;
            TryStrToFloat(aSource, ref lResult, aDefault);
            return lResult;
        }
        /// <summary>
        /// Проверяет строку на возможность конвертации в Double
        /// </summary>
        public static bool IsDouble(string aSource) {
            try {
                double.Parse(aSource);
                return true;
            } catch {
                return false;
            }
        }
        /// <summary>
        /// Конвертация в Double
        /// </summary>
        public static bool TryStrToDouble(string aSource, ref double aResult) {
            try {
                aResult = double.Parse(aSource);
            } catch {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Возвращает имя текущей сборки, дополняя ее указанным расширением, Например:
        /// <br>...\EXEAPPDIR\EXESRCDIR\EXEAPPNAME.CFG.</br>
        /// </summary>
        public static string GetEntryFileName(string aSuffix) {
            // GetEntryAssembly can be null when hosted from unmanaged code. The suffix is appended
            // to the full file name, extension included, for example "app.exe.cfg".
            Assembly lAssembly = Assembly.GetEntryAssembly();
            if (!string.IsNullOrEmpty(aSuffix)) {
                return lAssembly.Location + '.' + aSuffix;
            }
            return lAssembly.Location;
        }
        /// <summary>
        /// Округление
        /// </summary>
        public static int DecimalToInt(decimal aValue) {
            // Math.Round rounds halves to even by default, so 2.5 becomes 2 and 3.5 becomes 4. The
            // cast to int gives an undefined result for values outside the int range.
            return (int) System.Math.Round(aValue);
        }
        /// <summary>
        /// Округление
        /// </summary>
        public static int DoubleToInt(double aValue) {
            return (int) System.Math.Round(aValue);
        }
        /// <summary>
        /// Округление
        /// </summary>
        public static int FloatToInt(float aValue) {
            return (int) System.Math.Round(aValue);
        }
        /// <summary>
        /// Диалоговое окно для отображения ошибок
        /// </summary><param name="aMessage">Текст сообщения</param>
        /// <remarks>
        /// Использует MessageDialog
        /// </remarks>
        public static void ShowErrorDialog(string aMessage) {
            MessageDialog.ShowError(aMessage);
        }
        /// <summary>
        /// Диалоговое окно для отображения ошибок
        /// </summary><param name="aException">Объект EException</param>
        /// <remarks>
        /// Использует MessageDialog
        /// </remarks>
        public static void ShowErrorDialog(Exception aException) {
            MessageDialog.ShowError(aException.Message, aException.StackTrace);
        }
        /// <summary>
        /// Диалоговое окно для отображения ошибок
        /// </summary><param name="aMessage">Текст сообщения</param>
        /// <param name="aException">Объект EException</param>
        /// <remarks>
        /// Использует MessageDialog
        /// </remarks>
        public static void ShowErrorDialog(string aMessage, Exception aException) {
            MessageDialog.ShowError(aMessage, aException.StackTrace);
        }
        /// <summary>
        /// Диалоговое окно с предупреждением
        /// </summary>
        public static void ShowWarningDialog(string aMessage, string aCaption) {
            MessageBox.Show(aMessage, " " + aCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        /// <summary>
        /// Диалоговое окно с предупреждением
        /// </summary>
        public static void ShowWarningDialog(string aMessage) {
            ShowWarningDialog(aMessage, " Warning");
        }
        /// <summary>
        /// Диалоговое окно с информацией
        /// </summary>
        public static void ShowInformationDialog(string aMessage, string aCaption) {
            MessageBox.Show(aMessage, " " + aCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        /// <summary>
        /// Диалоговое окно с информацией
        /// </summary>
        public static void ShowInformationDialog(string aMessage) {
            ShowInformationDialog(aMessage, " Information");
        }
        /// <summary>
        /// Диалоговое окно с вопросом
        /// </summary>
        public static bool ShowConfirmDialog(string aMessage, string aCaption, MessageBoxButtons aMessageBoxButtons) {
            // A null caption falls back to the solution name. A space is always put in front of
            // the caption, so the defaults from the shorter overloads end up with two leading
            // spaces.
            return DialogResult.Yes == MessageBox.Show(aMessage, " " + (aCaption != null ? aCaption : Global.SolutionName + " :: Confirmation"),
                                                       aMessageBoxButtons,
                                                       MessageBoxIcon.Question);
        }
        /// <summary>
        /// Диалоговое окно с вопросом
        /// </summary>
        public static bool ShowConfirmDialog(string aMessage, string aCaption) {
            return ShowConfirmDialog(aMessage, aCaption, MessageBoxButtons.YesNo);
        }
        /// <summary>
        /// Диалоговое окно с вопросом
        /// </summary>
        public static bool ShowConfirmDialog(string aMessage) {
            return ShowConfirmDialog(aMessage, null, MessageBoxButtons.YesNo);
        }
        /// <summary>
        /// Возращает имя объекта
        /// </summary>
        public static string GetName(Object aInstance) {
            INamed lINamed = aInstance as INamed;

            // A non-INamed object gives "Undefined" and a null name gives "Untitled", so callers
            // never get null.
            if (lINamed == null) {
                return Constants.Undefined;
            }
            if (lINamed.Name == null) {
                return Constants.Untitled;
            }
            return lINamed.Name;
        }
        /// <summary>
        /// Сравнение трех чисел
        /// </summary>
        public static bool Equals(int aA, int aB, int aC) {
            return aA == aB && aB == aC;
        }
        /// <summary>
        /// Поиск наибольшего значения
        /// </summary>
        public static int Max(int aA, int aB, int aC) {
            return System.Math.Max(System.Math.Max(aA, aB), aC);
        }
        /// <summary>
        /// Поиск наименьшего значения
        /// </summary>
        public static int Min(int aA, int aB, int aC) {
            return System.Math.Min(System.Math.Min(aA, aB), aC);
        }
        /// <summary>
        /// Сортировка значений по возрастанию
        /// </summary>
        public static bool Sort(ref int aA, ref int aB) {
            int lT;
            if (aA > aB) {
                lT  =  aA;
                aA  =  aB;
                aB  =  lT;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Поиск значения в буфере
        /// </summary>
        public static int IndexOf(byte[] aSource, int aSize, byte aSearch) {
            // The search limit is the smaller of the array length and aSize, so an oversized aSize
            // cannot run past the array.
            for (int lIndex = 0; lIndex < System.Math.Min(aSource.Length, aSize); lIndex++) {
                if (aSource[lIndex] == aSearch) {
                    return lIndex;
                }
            }
            return -1;
        }
        /// <summary>
        /// Поиск буфера в буфере
        /// </summary>
        public static int IndexOf(byte[] aBuffer, int aBufferLength, byte[] aToFind) {
            // An empty pattern returns -1 rather than 0.
            if (aToFind.Length <= 0) {
                return -1;
            }
            aBufferLength = System.Math.Min(aBuffer.Length, aBufferLength);

            if (aBufferLength < aToFind.Length) {
                return -1;
            }

            // This is the count of possible start positions; a 10-byte buffer and a 3-byte pattern
            // give starts 0 to 7.
            aBufferLength = aBufferLength - aToFind.Length + 1;

            for (int lIndex = 0; lIndex < aBufferLength; lIndex++) {
                int lIndexOfString = 0;

                for (; lIndexOfString < aToFind.Length; lIndexOfString++) {
                    if (!aBuffer[lIndex + lIndexOfString].Equals(aToFind[lIndexOfString])) {
                        break;
                    }
                }
                if (lIndexOfString == aToFind.Length) {
                    return lIndex;
                }
            }
            return -1;
        }
        /// <summary>
        /// Поиск значения в массиве целых чисел 
        /// </summary>
        public static int IndexOf(int aInt, int[] aArray) {
            for (int lIndex = 0; lIndex < aArray.Length; lIndex++) {
                if (aInt == aArray[lIndex]) {
                    return lIndex;
                }
            }
            return -1;
        }
        /// <summary>
        /// Конвертирует целое число в строку с нулями спереди
        /// </summary>
        public static string IntToLZStr(int aValue, int aCount) {
            string lResult = aValue.ToString();
            if (lResult.Length < aCount) {
                return new string('0', aCount - lResult.Length) + lResult;
            }
            return lResult;
        }
        /// <summary>
        /// Вычисляет пересечение двух отрезков, лежащих на одной прямой
        /// </summary>
        public static bool Intersect(LORVEBEX.Types.Section aSectionA, LORVEBEX.Types.Section aSectionB, out LORVEBEX.Types.Section aResult, bool aAbsolute) {
            // With aAbsolute, both sections are sorted first so that SP <= EP before the overlap
            // is taken. Section is sorted in place on the copies passed in here.
            if (aAbsolute) {
                aSectionA.Sort();
                aSectionB.Sort();
            }
            // The overlap runs from the larger start to the smaller end; it counts as empty by the
            // IsEmpty rule of Section.
            aResult = new LORVEBEX.Types.Section(System.Math.Max(aSectionA.SP, aSectionB.SP), System.Math.Min(aSectionA.EP, aSectionB.EP));
            return !aResult.IsEmpty;
        }
        public static bool Intersect(LORVEBEX.Types.Section aSectionA, LORVEBEX.Types.Section aSectionB, out LORVEBEX.Types.Section aResult) {
            return Intersect(aSectionA, aSectionB, out aResult, true);
        }

        public static bool IsIntersected(LORVEBEX.Types.Section aSectionA, LORVEBEX.Types.Section aSectionB) {
            LORVEBEX.Types.Section lSection;
            return Intersect(aSectionA, aSectionB, out lSection); 
        }

        /// <summary>
        /// Возвращает остаток от деления
        /// </summary>
        public static int Mod(int aDividend, int aDivisor) {
            // DivRem keeps the sign of the dividend, so Mod(-7, 3) is -1 rather than 2. A zero
            // divisor throws DivideByZeroException.
            int lResult;
            System.Math.DivRem(aDividend, aDivisor, out lResult);
            return lResult;
        }
        /// <summary>
        /// Возвращает остаток от деления
        /// </summary>
        public static uint Mod(uint aDividend, uint aDivisor) {
            // The uint values widen to long so that the long DivRem overload can take them; the
            // remainder always fits back into uint.
            long lResult;
            System.Math.DivRem(aDividend, aDivisor, out lResult);
            return (uint) lResult;
        }
        /// <summary>
        /// Возвращает частное от деления
        /// </summary>
        public static int Div(int aDividend, int aDivisor) {
            int lResult;
            return System.Math.DivRem(aDividend, aDivisor, out  lResult);
        }
        /// <summary>
        /// Проверка массива на пустоту
        /// </summary>
        public static bool Empty(Array aArray) {
            if (aArray == null) {
                return true;
            }
            return aArray.Length <= 0 ? true : false;
        }
        /// <summary>
        /// Округление
        /// </summary>
        public static float Round(float aValue, int aDecimals) {
            return (float)System.Math.Round(aValue, aDecimals);
        }
        /// <summary>
        /// Округление
        /// </summary>
        public static int Round(float aValue) {
            return (int)System.Math.Round(aValue);
        }
        /// <summary>
        /// Округление
        /// </summary>
        public static double Round(double aValue, int aDecimals) {
            return System.Math.Round(aValue, aDecimals);
        }
        /// <summary>
        /// Округление
        /// </summary>
        public static int Round(double aValue) {
            return (int)System.Math.Round(aValue);
        }
        /// <summary>
        /// Округление
        /// </summary>
        public static int Round(decimal aValue) {
            return (int)System.Math.Round(aValue);
        }
        /// <summary>
        /// Округление
        /// </summary>
        public static Size Round(SizeF aSizeF) {
            return new Size(Round(aSizeF.Width), Round(aSizeF.Height));
        }
        /// <summary>
        /// Округление до красивого, для осей, например
        /// </summary>
        public static double Adjust(double aValue) {
            // Zero returns early because Log10(0) is negative infinity.
            if (aValue == 0) {
                return (0);
            }
            double lValue = System.Math.Abs(aValue);
            // lE is the decimal exponent, so lValue is brought into [1, 10) before the mantissa is
            // snapped up to 1, 2, 5 or 10. For 340, lE = 2 and the mantissa 3.4 becomes 5, giving
            // 500; the sign is put back at the end.
            double lE = System.Math.Floor(System.Math.Log10(lValue));
            lValue *= System.Math.Pow(10, -lE);
            if (lValue <= 1.0) {
                lValue = 1;
            } else if (lValue <= 2.0) {
                lValue = 2;
            } else if (lValue <= 5.0) {
                lValue = 5;
            } else {
                lValue = 10;
            }
            return System.Math.Sign(aValue) * lValue * System.Math.Pow(10, lE);
        }
        /// <summary>
        /// Открывает текст в приложении по умолчанию для программы электронной почты
        /// </summary>
        public static void MailTo(string aAddress, string Subject, string aBody) {
            // The subject and body are escaped, so '&', '#' and line breaks stay in their field.
            Process.Start(string.Format("mailto:{0}?Subject={1}&Body={2}", aAddress, Uri.EscapeDataString(Subject), Uri.EscapeDataString(aBody)));
        }
        /// <summary>
        /// Конвертирует целое число в строку измера
        /// </summary>
        public static string IntToAbc(int aValue) {
            int lOrdinal;
            System.Text.StringBuilder lResult = new System.Text.StringBuilder(4);
            // The do-while always yields at least one character, so 0 produces the first letter. A
            // negative value ends after one pass, and its negative remainder makes Substring
            // throw.
            do {
                // Mod and Div take repeated remainders by the length of the letter set, so the
                // digits are prepended from right to left. Because there is no offset, this is
                // plain base-N with a zero digit: with 26 letters, 0 gives the first letter and 26
                // gives two letters, the second then the first.
                lOrdinal = LORVEBEX.Tools.Mod(aValue, Constants.UpperCaseAlphaCharSet.Length);
                lResult.Insert(0, Constants.UpperCaseAlphaCharSet.Substring(lOrdinal, 1));
                aValue = LORVEBEX.Tools.Div(aValue, Constants.UpperCaseAlphaCharSet.Length);
            } while (aValue > 0);
            return lResult.ToString();
        }
        /// <summary>
        /// Конвертирует первый символ с права
        /// </summary>
        public static string ByteToHex(byte aSource) {
            // The high nibble comes first, so this gives the usual two-digit order for a byte.
            return new string(new char[]{
                Constants.HexadecimalChars[aSource >> 4],
                Constants.HexadecimalChars[aSource & 15]
            });
        }
        /// <summary>
        /// Конвертирует первый символ с лева
        /// </summary>
        public static string ByteToHexRev(byte aSource) {
            // The low nibble is written before the high nibble, the reverse of ByteToHex.
            return new string(new char[]{
                Constants.HexadecimalChars[aSource & 15],
                Constants.HexadecimalChars[aSource >> 4]
            });
        }
        /// <summary>
        /// Конвертирует символ в число 
        /// </summary>
        public static byte HexToByte(char aSource) {
            // The character is upper-cased first, so lower-case hex digits are accepted as long as
            // the hex table holds upper-case ones.
            int lResult = Arrays.IndexOf(Constants.HexadecimalChars, char.ToUpper(aSource));
            if (lResult >= 0) {
                return (byte)lResult;
            }
            throw new ArgumentException("ArgumentException: LORVEBEX.Tools.HexToByte: " + aSource);
        }
        /// <summary>
        /// Конвертирует символ в число 
        /// </summary>
        public static byte HexToByte(char aHighChar, char aLowChar) {
            // The high digit is weighted by 16; for 'A' and '5' this gives 10 * 16 + 5 = 165.
            return (byte)(LORVEBEX.Tools.HexToByte(aHighChar) * 16 + LORVEBEX.Tools.HexToByte(aLowChar));
        }
        /// <summary>
        /// Конвертирует символ в число 
        /// </summary>
        public static byte HexToByte(string aSource) {
            // Only two-character strings are accepted. Any other length throws ArgumentException,
            // and a null string throws a NullReferenceException here.
            if (aSource.Length == 2) {
                return HexToByte(aSource[0], aSource[1]);
            }
            throw new ArgumentException("ArgumentException: LORVEBEX.Tools.HexToByte: " + aSource);
        }
        /// <summary>
        /// Используется при выделении ресурсов из текста
        /// </summary>
        public static string FixResource(string aText) {
            // The edit window opens only while both Shift and Control are held; otherwise the text
            // is returned unchanged and no form is created.
            Keys lKeys = Control.ModifierKeys;
            Keys lCSKeys = Keys.Shift | Keys.Control;
            if ((lKeys & lCSKeys) != lCSKeys) {
                return aText;
            }
            Form lForm = new Form() {
                Text = "LORVEBEX resource fixer"
            };
            RichTextBox lRichText = new RichTextBox() {
                Dock = DockStyle.Fill
            };
            lForm.Controls.Add(lRichText);
            lRichText.Text = aText;
            // The dialog is modal, and whatever text is left in the box after it closes is
            // returned.
            lForm.ShowDialog();
            string lText = lRichText.Text;
            lForm.Dispose();
            return lText;
        }
        /// <summary>
        /// Проверяет на четность
        /// </summary>
        public static bool Even(int aValue) {
            return (aValue & 1) == 0;
        }
        /// <summary>
        /// Проверяет на нечетность
        /// </summary>
        public static bool Odd(int aValue) {
            return (aValue & 1) != 0;
        }
        /// <summary>
        /// Округление по меньшему
        /// </summary>
        public static int Floor(float aArgument) {
            return (int)System.Math.Floor(aArgument);
        }
        /// <summary>
        /// Округление по большему
        /// </summary>
        public static int Ceiling(float aArgument) {
            return (int)System.Math.Ceiling(aArgument);
        }
        /// <summary>
        /// Возводит в степень
        /// </summary>
        public static float Power(float aValue, float aPower) {
            return (float)System.Math.Pow(aValue, aPower);
        }
        /// <summary>
        /// Очищает списки иконок
        /// </summary>
        public static void ClearImages() {
            Global.SmallImageList.Images.Clear();
            Global.LargeImageList.Images.Clear();
        }
        /// <summary>
        /// Загружает библиотеку иконок в списки Global.SmallImageList, Global.LargeImageList
        /// </summary>
        public static void LoadImages(Stream aStream) {
            Graphics.LoadIcons(aStream, Global.SmallImageList.Handle, Global.LargeImageList.Handle);
        }
        /// <summary>
        /// Возвращает иконку указанного размера по индексу
        /// </summary>
        public static Image LoadImage(Types.EIconSize aIconSize, int aIndex) {
            switch (aIconSize) {
                case Types.EIconSize.Small: {
                        if (Global.SmallImageList == null) {
                            return null;
                        }
                        // The index is checked against the list bounds; an index out of range, or
                        // an unknown size, gives null rather than an exception.
                        if (Between(aIndex, 0, Global.SmallImageList.Images.Count - 1)) {
                            return Global.SmallImageList.Images[aIndex];
                        }
                        break;
                    }
                case Types.EIconSize.Large: {
                        if (Global.LargeImageList == null) {
                            return null;
                        }
                        if (Between(aIndex, 0, Global.LargeImageList.Images.Count - 1)) {
                            return Global.LargeImageList.Images[aIndex];
                        }
                        break;
                    }
            }
            return null;
        }
        /// <summary>
        /// Проверяет, содержится ли Guid в массиве
        /// </summary>
        public static bool Contains(Guid[] aGuidArray, Guid aGuid) {
            for (int lIndex = 0; lIndex < aGuidArray.Length; lIndex++) {
                if (aGuidArray[lIndex] == aGuid) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Возвращает атрибут, соответсвующий указанному Guid
        /// </summary>
        public static ExportableAttribute GetExportableAttribute(System.Type aInstance, Guid aSupportiveTypeID, bool aInherit) {
            object[] lObjects = aInstance.GetCustomAttributes(typeof(ExportableAttribute), aInherit);
            for (int lIndex = 0; lIndex < lObjects.Length; lIndex++) {
                // The first matching attribute is returned. An attribute whose Supportive array is
                // null will throw inside Contains.
                if (Contains((lObjects[lIndex] as ExportableAttribute).Supportive, aSupportiveTypeID)) {
                    return lObjects[lIndex] as ExportableAttribute;
                }
            }
            return null;
        }
        /// <summary>
        /// Проверяет наличие атрибута, соответсвующего указанному Guid
        /// </summary>
        public static bool IsSupportive(System.Type aInstance, Guid aSupportiveTypeID, bool aInherit) {
            return GetExportableAttribute(aInstance, aSupportiveTypeID, aInherit) != null;
        }
        /// <summary>
        /// Проверяет наличие атрибута, соответсвующего указанному Guid
        /// </summary>
        public static bool IsSupportive(object aInstance, Guid aSupportiveTypeID, bool aInherit) {
            if (aInstance == null) {
                return false;
            }
            return GetExportableAttribute(aInstance.GetType(), aSupportiveTypeID, aInherit) != null;
        }
        /// <summary>
        /// Получение IL сборки в которой используется данная функция
        /// </summary>
        public static Assembly GetAssembly() {
            return Assembly.GetExecutingAssembly();
        }
        /// <summary>
        /// Scales a number from a minimum and maximum values to a minimum and maximum range
        /// </summary>
        public static double Scale(double aValue, double aMinValue, double aMaxValue, double aMinRange, double aMaxRange, double aAncor) {
            // This overload scales by the largest absolute bound on each side and ignores aAncor;
            // zero maps to zero. With values in -50..100 and a range of 0..10, 50 maps to 50 / 100
            // * 10 = 5.
            double lMaxRV = System.Math.Max(System.Math.Abs(aMinValue), System.Math.Abs(aMaxValue));
            double lMaxRR = System.Math.Max(System.Math.Abs(aMinRange), System.Math.Abs(aMaxRange));
            return aValue / lMaxRV * lMaxRR;
        }
        /// <summary>
        /// Scales a number from a minimum and maximum values to a minimum and maximum range
        /// </summary>
        public static float Scale(float aValue, double aMinValue, double aMaxValue, double aMinRange, double aMaxRange, double aAncor) {
            return (float)Scale((double)aValue, aMinValue, aMaxValue, aMinRange, aMaxRange, aAncor);
        }
        /// <summary>
        /// Scales a number from a minimum and maximum values to a minimum and maximum range
        /// </summary>
        public static double Scale(double aValue, double aMinValue, double aMaxValue, double aMinRange, double aMaxRange) {
            // This is a linear map from [aMinValue, aMaxValue] onto [aMinRange, aMaxRange]; 5 in
            // 0..10 onto 100..200 gives 150. Equal min and max values divide by zero, which gives
            // Infinity or NaN, not an exception.
            return ((aValue - aMinValue) / (aMaxValue - aMinValue)) * (aMaxRange - aMinRange) + aMinRange;
        }
        /// <summary>
        /// Scales a number from a minimum and maximum values to a minimum and maximum range
        /// </summary>
        public static float Scale(float aValue, double aMinValue, double aMaxValue, double aMinRange, double aMaxRange) {
            return (float)Scale((double)aValue, aMinValue, aMaxValue, aMinRange, aMaxRange);
        }
        /// <summary>
        /// Marshals a guid to a string for serialization/deserialization.
        /// </summary>
        public static string GuidToCode(Guid aSource) {
            // Trailing zero bytes are dropped before the bytes are turned into characters, and
            // CodeToGuid pads back to 16 with zeros, so the pair round-trips only if the default
            // ANSI code page maps each remaining byte to one character and back.
            int lIndex;
            byte[] lBytes = aSource.ToByteArray();

            lIndex = lBytes.Length;
            while (lIndex > 0 && lBytes[lIndex - 1] == 0) {
                lIndex--;
            }
            lBytes = Arrays.Truncate(lBytes, lIndex);

            return new string(System.Text.Encoding.Default.GetChars(lBytes));
        }
        /// <summary>
        /// Unmarshals a guid serizlied with GuidToCode
        /// </summary>
        public static Guid CodeToGuid(string aSource) {
            // The default ANSI code page is used here as well, so decoding must run with the same
            // code page that GuidToCode used.
            byte[] lSource = System.Text.Encoding.Default.GetBytes(aSource);

            // Padding fills the array out to the 16 bytes that the Guid constructor requires; more
            // than 16 bytes from a long string will make the constructor throw.
            lSource = Arrays.Padding(lSource, 16/*sizeof(guid)*/, 0);

            return new Guid(lSource);
        }
        /// <summary>
        /// Marshals a integer to a guid for serialization.
        /// </summary>
        public static Guid CodeToGuid(int aSource) {
            byte lByte;
            byte[] lSource = BitConverter.GetBytes(aSource);

            // The four bytes from BitConverter are reversed, so on a little-endian machine the
            // integer's most significant byte comes first; for 1 the bytes become 00 00 00 01.
            lByte       =   lSource[0];
            lSource[0]  =   lSource[3];
            lSource[3]  =   lByte;

            lByte       =   lSource[1];
            lSource[1]  =   lSource[2];
            lSource[2]  =   lByte;

            // Zero padding fills the other 12 bytes so that only the first four bytes of the Guid
            // carry the integer.
            lSource = Arrays.Padding(lSource, 16/*sizeof(guid)*/, 0);

            return new Guid(lSource);
        }
        /// <summary>
        /// Конвертирует hash code в шестнадцетиричный или псевдошестнадцетиричный код.
        /// </summary>
        /// <param name="aHashCode">Hash code</param>
        /// <returns>Шестнадцетиричный или псевдошестнадцетиричный код</returns>
        public static string GetHashCode(int aHashCode) {
            // Shifts are by 3, 2, 1 and 0 bits, not by whole bytes, so the four pairs overlap
            // heavily; for 0x12345678 the last pair is "78" and the one before it comes from
            // 0x091A2B3C, giving "3C". A zero hash code gives an empty string.
            return
                (aHashCode == 0) ? string.Empty :
                ByteToHex((byte)(aHashCode >> 3 & 0xFF))
                + ByteToHex((byte)(aHashCode >> 2 & 0xFF))
                + "-" + ByteToHex((byte)(aHashCode >> 1 & 0xFF))
                + ByteToHex((byte)(aHashCode >> 0 & 0xFF))
                ;
        }
        #endregion //public static methods
    
    }
    #endregion // public static class Tools
}
