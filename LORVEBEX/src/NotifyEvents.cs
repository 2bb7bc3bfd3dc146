using System;
using System.Runtime.InteropServices;

namespace LORVEBEX
 {
   /// <summary>
   /// Fixed identifiers compared by value. Changing one breaks every sender and receiver still
   /// using the old value.
   /// </summary>
   public static class NotifyEvents
    {
      #region 	Глобальные переменные приложения
      /// <summary>
      ///   Для внедрения родительского объекта впотомков
      /// </summary>
      public static Guid ObtainLinkedObjectNID = new Guid ("3CD74885-2226-49de-8094-7DDB769543BC");
      /// <summary>
      ///   Для оповещения родителя о изменениях в потомке
      /// </summary>
      public static Guid ChildWasModifiedNID = new Guid ("D98C1699-24B7-4ebe-BC93-7E9A96685A64");
      #endregion
    }
}
