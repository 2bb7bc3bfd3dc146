using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Data;

namespace LORVEBEX
 {
   public static class Arrays
    {
      /// <summary>
      /// A zero-length instance shared by callers; with no elements, it cannot carry writes from
      /// one user to another.
      /// </summary>
      public static Single[] EmptyFloatArray = new Single[] {};
      public static Int32[] EmptyIntArray = new Int32[] {};
      #region	Высоконагруженные

#region 	Fill...

      /// <summary>
      /// Заполняет массив 1 байтовыми значениями.
      /// </summary>
      public static void Fill(Byte[] aSource, Byte aValue)
       {
         for (int i = 0; i < aSource.Length; i++)
          {
            aSource[i] = aValue;
          }
       }

      /// <summary>
      /// Заполняет массив.
      /// </summary>
      public static void Fill(Array aSource, Object aValue)
       {
         // Only ranks 1 and 2 are filled; any other rank falls to the single-index loop, where
         // SetValue throws for a multidimensional array. aValue must be assignable to the element
         // type, or SetValue throws InvalidCastException.
         if (aSource.Rank == 2)
          {
            for (int Row = 0; Row < aSource.GetLength(0); Row++)
             {
               for (int Col = 0; Col < aSource.GetLength(1); Col++)
                {
                  aSource.SetValue(aValue, Row, Col);
                }
             }
            return;
          }

         for (int i = 0; i < aSource.Length; i++)
          {
            aSource.SetValue(aValue, i);
          }
       }
      #endregion

#region 	ToByteArray
      /// <summary>
      /// Конвертирует массив в массив байтов.
      /// </summary>
      public static Byte[] ToByteArray(Array aSource, Int32 aIndex, Int32 aLength)
       {
         if (aSource == null)
          {
            return null;
          }
         // A negative aLength is rejected even when both ends of the range lie inside the array.
         if (!Tools.Between(aIndex, 0, aSource.Length) || !Tools.Between(aIndex + aLength, 0, aSource.Length) || aLength < 0)
          {
            throw new ArgumentOutOfRangeException("LORVEBEX.Arrays.ToByteArray: ArgumentOutOfRangeException");
          }
         Byte[] Result;
         // Element size in bytes. For example, Int32[5] has ByteLength 20, so type_size = 4.
         // Buffer.ByteLength and BlockCopy accept only arrays of primitive types and throw
         // ArgumentException for others. An empty array gives type_size = 0 and an empty result.
         Int32 type_size = System.Buffer.ByteLength(aSource) / System.Math.Max(aSource.Length, 1);

         Result = new Byte[type_size * aLength];
         // Offsets and count are in bytes, hence scaled by type_size. For example, aIndex 2 and
         // aLength 3 on an Int32 array copy bytes 8..19.
         Buffer.BlockCopy(aSource, aIndex * type_size, Result, 0, aLength * type_size);

         return Result;
       }

      /// <summary>
      /// Конвертирует массив в массив байтов.
      /// </summary>
      public static Byte[] ToByteArray(Array aSource)
       {
         return ToByteArray(aSource, 0, aSource.Length);
       }

      /// <summary>
      /// Конвертирует массив в массив байтов.
      /// </summary>
      public static Byte[] ToByteArray(Guid[] aSource)
       {
        // Guid is not primitive, so Buffer cannot take a Guid[] directly, and each value is
        // converted on its own into 16 bytes at offset Index * 16. Guid.ToByteArray produces the
        // layout that new Guid(Byte[]) reads, so FromByteArray with typeof(Guid) restores the
        // values.
        if (aSource == null)
         {
           return null;
         }

        int Index;
        int type_size = Marshal.SizeOf(typeof(Guid));
        Byte[] Result = new Byte[aSource.Length * type_size];
        for (Index = 0; Index < aSource.Length; Index++)
         {
           Buffer.BlockCopy(aSource[Index].ToByteArray(), 0, Result, Index * type_size, type_size);

         }

       return Result;
      }
#endregion

#region	Conversion
      /// <summary>
      /// Конвертирует массив шестнадцатеричных символов в массив байтов.
      /// </summary>
      public static Byte[] HexToByteArray(Char[] aSource)
       {
         // Two hex characters make one byte, so odd lengths are rejected and 6 characters give 3
         // bytes. Characters 2i and 2i+1 form byte i. A null source also throws ArgumentException
         // rather than ArgumentNullException.
         if (aSource == null || Tools.Mod(aSource.Length, 2) != 0)
          {
            throw new ArgumentException();
          }
         Int32 i;
         Byte[] Result = new Byte[Tools.Div(aSource.Length, 2)];

         for (i = 0; i < Result.Length; i++)
          {
            Result[i] = Tools.HexToByte(aSource[i * 2], aSource[i * 2 + 1]);
          }

         return Result;
       }

      /// <summary>
      /// Конвертит массив байтов в массив любых трансформируемых типов...
      /// </summary>
      public static Object FromByteArray(Byte[] aSource, System.Type aItemType)
       {
         if (aSource == null)
          {
            return null;
          }

         // Only primitive types and Guid succeed. Other value types pass the size checks and fail
         // further down, while reference types are rejected here.
         if (!aItemType.IsValueType)
          {
            throw new ArgumentException("ArgumentException: LORVEBEX.Arrays.FromByteArray");
          }

         Int32 Index;
         // Primitives take their in-memory size, as ToByteArray wrote them; Marshal.SizeOf gives
         // 1 for Char and 4 for Boolean.
         Int32 type_size = aItemType.IsPrimitive ? Buffer.ByteLength(Array.CreateInstance(aItemType, 1)) : System.Runtime.InteropServices.Marshal.SizeOf(aItemType);
         Int32 SourceCount = aSource.Length / type_size;

         // The byte count must be a whole multiple of the element size. For example, 10 bytes read
         // as Int32 leave 2 over and throw, while 8 bytes give 2 elements. An empty source gives
         // an empty array.
         if (aSource.Length != (SourceCount * type_size))
          {
            throw new ArgumentOutOfRangeException("ArgumentOutOfRangeException: LORVEBEX.Arrays.FromByteArray");
          }

         Array Result = Array.CreateInstance(aItemType, SourceCount);

         if (aItemType.IsPrimitive)
          {
            // Bytes are copied as they lie in memory, in the machine's byte order, with no
            // conversion.
            Buffer.BlockCopy(aSource, 0, Result, 0, type_size * Result.Length);
          }
         else if (aItemType == typeof(Guid))
          {
            for (Index = 0; Index < Result.Length; Index++)
             {
               // Copy keeps the element type, so each 16-byte slice comes back as a Byte[] and
               // becomes one Guid.
               Result.SetValue(new Guid(Copy(aSource, Index * type_size, type_size) as Byte[]), Index);
             }
          }
         else
          {
            throw new ArgumentException("ArgumentException: LORVEBEX.Arrays.FromByteArray: A type of the aItemType argument mismatch");
          }

         return Result;
       }

#endregion

#region 	Создание нового массива заполненного определенным символом...
      /// <summary>
      /// Создает массив длинной aLength элементов и заполняет значением aValue.
      /// </summary>
      public static Int32[] Create(Int32 aLength, Int32 aValue)
       {
         // A negative aLength throws OverflowException when the array is created.
         Int32[] Result = new Int32[aLength];

         for (int i = 0; i < aLength; i++)
          {
            Result[i] = aValue;
          }

         return Result;
       }

      /// <summary>
      /// Создает массив длинной aLength элементов и заполняет определенным символом.
      /// </summary>
      public static Byte[] Create(Int32 aLength, Byte aValue)
       {
         Byte[] Result = new Byte[aLength];

         for (int i = 0; i < aLength; i++)
          {
            Result[i] = aValue;
          }

         return Result;
       }
#endregion

#region	Конвертирует массив в двумерный массив
      /// <summary>
      /// The result is indexed [column, row], so the first dimension is the width, and the source
      /// is read row by row. With width 3 and height 2, source index 4 lands in Result[1, 1] and
      /// index 2 in Result[2, 0].
      /// </summary>
      public static Int32[,] ConvertTo2D(Int32[] aSource, Int32 aWidth, Int32 aHeight)
       {
         if (aSource.Length != aWidth * aHeight)
          {
            throw new ArgumentException("ArgumentException: ConvertTo2D");
          }
         Int32[,] Result = new Int32[aWidth, aHeight];
         var Enumerator = aSource.GetEnumerator();
         Int32 Row;
         Int32 Col;

         for (Row = 0; Row < aHeight; Row++)
          {
            for (Col = 0; Col < aWidth; Col++)
             {
               // The length check above guarantees MoveNext succeeds for every cell.
               if (Enumerator.MoveNext())
                {
                  Result[Col, Row] = (Int32)Enumerator.Current;
                }
             }
          }

         return Result;
       }
#endregion

#region 	double conversion

      /// <summary>
      /// Конвертирует тип массива из 1-го байтового в Int32.
      /// </summary>
      public static Int32[] ConvertToDouble(Byte[] aSource)
       {
         Int32[] Result = new Int32[aSource.Length];
         int i;

         for (i = 0; i < aSource.Length; i++)
          {
            // Bytes widen to 0..255 with no sign extension.
            Result[i] = aSource[i];
          }

         return Result;
       }

      /// <summary>
      /// Конвертирует тип массива из Int32 в Double.
      /// </summary>
      public static Double[] ConvertToDouble(Int32[] aSource)
       {
         Double[] Result = new Double[aSource.Length];
         int i;

         for (i = aSource.Length - 1; i >= 0; i--)
          {
            // Every Int32 is exactly representable as a Double, so no value is rounded.
            Result[i] = aSource[i];
          }

         return Result;
       }

      /// <summary>
      /// Конвертирует тип массива из float в Double.
      /// </summary>
      public static Double[] ConvertToDouble(Single[] aSource)
       {
         Double[] Result = new Double[aSource.Length];
         int i;

         for (i = aSource.Length - 1; i >= 0; i--)
          {
            Result[i] = aSource[i];
          }

         return Result;
       }

#endregion

#region 	Мин. и мак. розрахунки для масивів
      /// <summary>
      /// Находит минимальное и максимальное значение из числового массива начиная с  aIndex в количестве aCount.
      /// </summary>
      public static Boolean FindMinMaxValues(Int32[] aSource, Int32 aIndex, Int32 aCount, ref Int32 aMinValue, ref Int32 aMaxValue)
       {
         int Value;
         // aMinValue and aMaxValue are seeds and are not reset here; a value only replaces them
         // when it is smaller or larger. With seeds 0 and 0, {3, 4} leaves the minimum at 0, so
         // pass Int32.MaxValue and Int32.MinValue to get the range of the data alone. Returns
         // false without touching them when aIndex is past the end or aCount is not positive. A
         // count reaching beyond the end is clipped.
         if (aIndex >= aSource.Length || aCount <= 0)
          {
            return false;
          }

         while (aIndex < aSource.Length && aCount > 0)
          {
            Value = aSource[aIndex];

            if (Value < aMinValue)
             {
               aMinValue = Value;
             }
            if (Value > aMaxValue)
             {
               aMaxValue = Value;
             }
            aIndex++;
            aCount--;
          }
         return true;
       }

      /// <summary>
      /// Находит минимальное и максимальное значение из целочисленного массива.
      /// </summary>
      public static Boolean FindMinMaxValues(Int32[] aSource, ref Int32 aMinValue, ref Int32 aMaxValue)
       {
         return FindMinMaxValues(aSource, 0, aSource.Length, ref aMinValue, ref aMaxValue);
       }

      /// <summary>
      /// Находит минимальное и максимальное значение из числового массива типа float начиная с  aIndex в количестве aCount.
      /// </summary>
      public static Boolean FindMinMaxValues(Single[] aSource, Int32 aIndex, Int32 aCount, ref Single aMinValue, ref Single aMaxValue)
       {
         Single Value;
         if (aIndex >= aSource.Length || aCount <= 0)
          {
            return false;
          }

         while (aIndex < aSource.Length && aCount > 0)
          {
            Value = aSource[aIndex];

            // Comparisons with NaN are false, so NaN never becomes the minimum or maximum.
            if (Value < aMinValue)
             {
               aMinValue = Value;
             }
            if (Value > aMaxValue)
             {
               aMaxValue = Value;
             }
            aIndex++;
            aCount--;
          }
         return true;
       }

      /// <summary>
      /// Находит минимальное и максимальное значение из целочисленного массива типа float.
      /// </summary>
      public static Boolean FindMinMaxValues(Single[] aSource, ref Single aMinValue, ref Single aMaxValue)
       {
         return FindMinMaxValues(aSource, 0, aSource.Length, ref aMinValue, ref aMaxValue);
       }

      /// <summary>
      /// Находит минимальное и максимальное значение из числового массива типа double.
      /// </summary>
      public static Boolean FindMinMaxValues(Double[] aSource, Int32 aIndex, Int32 aCount, ref Double aMinValue, ref Double aMaxValue)
       {
         Double Value;
         if (aIndex >= aSource.Length || aCount <= 0)
          {
            return false;
          }

         while (aIndex < aSource.Length && aCount > 0)
          {
            Value = aSource[aIndex];

            // As with Single, NaN values are passed over.
            if (Value < aMinValue)
             {
               aMinValue = Value;
             }
            if (Value > aMaxValue)
             {
               aMaxValue = Value;
             }
            aIndex++;
            aCount--;
          }
         return true;
       }

      /// <summary>
      /// Находит минимальное и максимальное значение из целочисленного массива типа double.
      /// </summary>
      public static Boolean FindMinMaxValues(Double[] aSource, ref Double aMinValue, ref Double aMaxValue)
       {
         return FindMinMaxValues(aSource, 0, aSource.Length, ref aMinValue, ref aMaxValue);
       }
      #endregion

#region 	Поиск  - IndexOf
      /// <summary>
      /// Ищет первое число в массиве, которое меньше переданного числа, когда массив отсортирован в порядке убывания.
      /// Если аее нет - возвращает -1.
      /// </summary>
      public static Int32 FindIndexOfFirstSmaller(List<Single> aSource, Single aValue)
       {
         // A linear scan that does not rely on the sort order. On a descending list it gives the
         // first position where aValue could be inserted while keeping the order: {9, 7, 4, 1}
         // with 5 gives 2. Equal values are not smaller. Returns -1 for an empty list or when no
         // value is smaller.
         for (int i = 0; i < aSource.Count; i++)
          {
            if (aSource[i] < aValue)
             {
               return i;
             }
          }
         return -1;
       }

      /// <summary>
      /// Ищет первое число в массиве, которое меньше переданного числа, когда массив отсортирован в порядке убывания.
      /// Если аее нет - возвращает -1.
      /// </summary>
      public static Int32 FindIndexOfFirstSmaller(List<Double> aSource, Double aValue)
       {
         for (int i = 0; i < aSource.Count; i++)
          {
            if (aSource[i] < aValue)
             {
               return i;
             }
          }
         return -1;
       }

      /// <summary>
      /// Возвращает позицию первого элемента, равного aValue, в массиве Byte.
      /// </summary>
      public static Int32 IndexOf(Byte[] aSource, Byte aValue)
       {
         for (int i = 0; i < aSource.Length; i++)
          {
            if (aSource[i] == aValue)
             {
               return i;
             }
          }
         return -1;
       }

      /// <summary>
      /// Простой метод, что возвращает положение Index элемента равного Value
      /// в массиве Source, начиная с указанного начального элемента.
      /// </summary>
      public static Int32 IndexOf(UInt16[] aSource, Int32 aStartIndex, UInt16 aValue)
       {
         // A start at or past the end returns -1.
         for (int i = aStartIndex; i < aSource.Length; i++)
          {
            if (aSource[i] == aValue)
             {
               return i;
             }
          }
         return -1;
       }

      /// <summary>
      /// Простой метод, что возвращает положение Index элемента равного Value
      /// в массиве Source.
      /// </summary>
      public static Int32 IndexOf(UInt16[] aSource, UInt16 aValue)
       {
         return IndexOf(aSource, 0, aValue);
       }

      /// <summary>
      /// Простой метод, что возвращает положение последовательности Value
      /// в массиве Source.
      /// </summary>
      public static Int32 IndexOf(UInt16[] aSource, UInt16[] aValue)
       {
         // aValue must have at least one element. Its first element locates candidates, and the
         // rest are compared after it.
         int Index = 0;
         do
          {
            Index = IndexOf(aSource, Index, aValue[0]);
            if (Index < 0)
             {
               break;
             }
            int j;
            Boolean IsSequence = true;
            for (j = 1; Index + j < aSource.Length && j < aValue.Length; j++)
             {
               IsSequence = aSource[Index + j] == aValue[j];
               if (!IsSequence)
                {
                  break;
                }
             }
            if (IsSequence && j == aValue.Length)
             {
               return Index;
             }

            // The search resumes one past the candidate, so overlapping occurrences are not
            // skipped.
            Index++;
          }
         while (true);

         return -1;
       }

      /// <summary>
      /// Простой метод, что возвращает положение Index элемента не равного Value
      /// в массиве Source.
      /// </summary>
      public static Int32 IndexOfNot(UInt16[] aSource, UInt16 aValue)
       {
         for (int i = 0; i < aSource.Length; i++)
          {
            if (aSource[i] != aValue)
             {
               return i;
             }
          }
         return -1;
       }

      /// <summary>
      /// Возвращает значение, указывающее, содержится ли aValue в массиве.
      /// </summary>
      public static Boolean Contains(Byte[] aSource, Byte aValue)
       {
         return IndexOf(aSource, aValue) >= 0;
       }

      /// <summary>
      /// Возвращает позицию первого элемента, равного aValue, в массиве Char.
      /// </summary>
      public static Int32 IndexOf(Char[] aSource, Char aValue)
       {
         for (int i = 0; i < aSource.Length; i++)
          {
            if (aSource[i] == aValue)
             {
               return i;
             }
          }
         return -1;
       }

      public static Boolean Contains(Char[] aSource, Char aValue)
       {
         return IndexOf(aSource, aValue) >= 0;
       }

      public static Int32 IndexOf(String[] aSource, String aValue)
       {
         for (int i = 0; i < aSource.Length; i++)
          {
            // String == compares content ordinally, and a null aValue matches a null element.
            if (aSource[i] == aValue)
             {
               return i;
             }
          }
         return -1;
       }

      public static Boolean Contains(String[] aSource, String aValue)
       {
         return IndexOf(aSource, aValue) >= 0;
       }
      #endregion

#region 	Truncate
      /// <summary>
      /// Обрезает массив до заданной длины.
      /// Если массив не длиннее заданной длины, возвращается он сам.
      /// </summary>
      public static Byte[] Truncate(Byte[] aSource, Int32 aLength)
       {
         // When no shortening is needed, the same instance is returned, so writes through the
         // result also change aSource. A negative aLength throws OverflowException.
         if (aSource.Length <= aLength)
          {
            return aSource;
          }
         Byte[] Result = new Byte[aLength];

         for (int i = aLength - 1; i >= 0; i--)
          {
            Result[i] = aSource[i];
          }

         return Result;
       }
#endregion

#region 	Копирование массива
      /// <summary>
      /// Копирует часть массива в массив Target.
      /// </summary>
      public static void CopyTo(Byte[] aSource, Int32 aSourceIndex, Byte[] aTarget, Int32 aTargetIndex, Int32 aCount)
       {
         // Buffer.BlockCopy copies overlapping ranges within one array correctly. Indexes and
         // count are in bytes, which equal elements for Byte[].
         Buffer.BlockCopy(aSource, aSourceIndex, aTarget, aTargetIndex, aCount);
       }

      /// <summary>
      /// Копирует часть массива в массив Target.
      /// </summary>
      public static void CopyTo(Array aSource, Int32 aSourceIndex, Array aTarget, Int32 aTargetIndex, Int32 aCount)
       {
         // Copies element by element through boxing. A non-positive aCount copies nothing, and the
         // values must be assignable to aTarget's element type.
         while (aCount > 0)
          {
            aTarget.SetValue(aSource.GetValue(aSourceIndex), aTargetIndex);
            aSourceIndex++;
            aTargetIndex++;
            aCount--;
          }
       }

      /// <summary>
      /// Копирует часть массива.
      /// </summary>
      public static Array Copy(Array aSource, Int32 aIndex, Int32 aCount)
       {
         // The result has the source's element type, so a Byte[] source yields a Byte[].
         Array Result = Array.CreateInstance(aSource.GetType().GetElementType(), aCount);
         CopyTo(aSource, aIndex, Result, 0, aCount);

         return Result;
       }

#endregion

#region 	Padding
      /// <summary>
      /// Дополняет поданный массив значением массива до заданного размера
      /// Если оригинальный массив больше чем заданный, он обрезается.
      /// </summary>
      public static Byte[] Padding(Byte[] aSource, Int32 aLength, Byte aValue)
       {
         int i;
         // Only an equal length returns the same instance; both longer and shorter sources yield a
         // new array. {1, 2} padded to 4 with 0xFF gives {1, 2, 0xFF, 0xFF}, and {1, 2, 3} padded
         // to 2 gives {1, 2}.
         if (aSource.Length == aLength)
          {
            return aSource;
          }
         Byte[] Result = new Byte[aLength];

         for (i = 0; i < aLength && i < aSource.Length; i++)
          {
            Result[i] = aSource[i];
          }
         // Runs zero times when the source is already longer.
         for (i = aSource.Length; i < aLength; i++)
          {
            Result[i] = aValue;
          }

         return Result;
       }
#endregion

#region 	Объеднинение массивов

      /// <summary>
      /// Объединяет два массива.
      /// </summary>
      public static Byte[] Merge(Byte[] aSourceA, Byte[] aSourceB)
       {
         Byte[] Result = new Byte[aSourceA.Length + aSourceB.Length];
         System.Array.Copy(aSourceA, 0, Result, 0, aSourceA.Length);
         System.Array.Copy(aSourceB, 0, Result, aSourceA.Length, aSourceB.Length);

         return Result;
       }

      /// <summary>
      /// Объединяет два массива (единственный тип - Трансформируемые типы объявленные как структуры).
      /// </summary>
      public static System.Array Merge(System.Array aSourceA, System.Array aSourceB)
       {
         if (aSourceA == null && aSourceB == null)
          {
            return null;
          }
         // When one argument is null, the other is returned as is, not copied.
         if (aSourceA == null)
          {
            return aSourceB;
          }
         if (aSourceB == null)
          {
            return aSourceA;
          }
         // Element types must match exactly, so Int32[] and Int64[] are rejected.
         if (aSourceA.GetType().GetElementType() != aSourceB.GetType().GetElementType())
          {
            throw new ArgumentException("ArgumentException: LORVEBEX.Arrays.Merge: An argument type mismatch");
          }
         Array Result = Array.CreateInstance(aSourceA.GetType().GetElementType(), aSourceA.Length + aSourceB.Length);

         Array.Copy(aSourceA, 0, Result, 0, aSourceA.Length);
         Array.Copy(aSourceB, 0, Result, aSourceA.Length, aSourceB.Length);

         return Result;
       }

#endregion

#region 	Перемещивание массива(u)
      /// <summary>
      /// Перемещивает массив.
      /// </summary>
      public static void Shuffle(Array aSource)
       {
         Int32 n = aSource.Length;
         // Writing straight into aSource would overwrite elements not yet read, so the permutation
         // is applied to a copy, which is then copied back.
         Array TempArray = (Array)aSource.Clone();
         Int32[] Permutation = Arrays.Create(n, -1);
         Int32 Index;

         // Builds a permutation by rejection: draws repeat until the index is not among those
         // already taken. Slot i still holds -1 during its own search, which Next(n) never
         // returns. Later slots need more draws as fewer indexes remain free.
         for (int i = 0; i < n; i++)
          {
            do
             {
               Index = Global.Random.Next(n);
             }
            while (Array.IndexOf(Permutation, Index, 0, i + 1) >= 0);
            Permutation[i] = Index;
          }

         // Перемещиваем
         for (int i = 0; i < n; i++)
          {
            TempArray.SetValue(aSource.GetValue(Permutation[i]), i);
          }

         // The reordering happens in place, so the array reference held by callers stays the same.
         TempArray.CopyTo(aSource, 0);
       }
#endregion

#region 	Mask
      /// <summary>
      /// A byte is left untouched if
      /// the corresponding mask byte is not 0.
      /// Otherwise it is set to 0
      /// </summary>
      public static void Mask(Byte[] aDestinationBytes, Byte[] aMasksBytes)
       {
         if (aDestinationBytes == null || aMasksBytes == null)
          {
            throw new ArgumentNullException("ArgumentNullException: LORVEBEX.Arrays.Mask");
          }

         // Works in place: destination bytes under a zero mask byte become 0, and the others stay.
         // {7, 8, 9} with mask {1, 0, 5} becomes {7, 0, 9}.
         if (aDestinationBytes.Length != aMasksBytes.Length)
          {
            throw new ArgumentOutOfRangeException("ArgumentOutOfRangeException: LORVEBEX.Arrays.Mask");
          }

         int dest = 0;
         System.Collections.IEnumerator maskEnumerator = aMasksBytes.GetEnumerator();
         while (maskEnumerator.MoveNext())
          {
            if ((Byte)maskEnumerator.Current == 0)
             {
               aDestinationBytes[dest] = 0;
             }
            dest++;
          }
       }
#endregion

#region   LeastSquares
      /// <summary>
      /// Stores the squared signed difference of each byte pair wherever the mask byte is non-zero.
      /// All four arrays must be non-null and of equal length.
      /// </summary>
      public static void LeastSquares(Int32[] aDestination, Byte[] aSourceA, Byte[] aSourceB, Byte[] aMask)
       {
         if (aDestination == null || aSourceA == null || aSourceB == null || aMask == null)
          {
            throw new ArgumentNullException("ArgumentNullException: LORVEBEX.Arrays.LeastSquares");
          }
         if (aDestination.Length != aSourceA.Length || aDestination.Length != aSourceB.Length || aDestination.Length != aMask.Length)
          {
            throw new ArgumentOutOfRangeException("ArgumentOutOfRangeException: LORVEBEX.Arrays.LeastSquares");
          }
         System.Collections.IEnumerator dataAEnumerator = aSourceA.GetEnumerator();
         System.Collections.IEnumerator dataBEnumerator = aSourceB.GetEnumerator();
         System.Collections.IEnumerator maskEnumerator = aMask.GetEnumerator();

         int dest = 0;
         while (dataAEnumerator.MoveNext() && dataBEnumerator.MoveNext() && maskEnumerator.MoveNext())
          {
            if ((Byte)maskEnumerator.Current != 0)
             {
               // Each byte is reinterpreted as signed before subtracting, so 0x80..0xFF count as
               // -128..-1. For example, A = 0xFF and B = 0x01 give (-1 - 1)² = 4, not 254². The
               // largest result, (127 - -128)² = 65025, fits in Int32. The (SByte) cast relies on
               // the default unchecked context.
               int difference = (SByte)(Byte)dataAEnumerator.Current - (SByte)(Byte)dataBEnumerator.Current;
               aDestination[dest] = difference * difference;
             }
            else
             {
               // Masked-out positions are written as 0 rather than skipped, so every destination
               // slot is overwritten.
               aDestination[dest] = 0;
             }
            dest++;
          }

       }
#endregion

      #endregion	Высоконагруженные
   }
}
