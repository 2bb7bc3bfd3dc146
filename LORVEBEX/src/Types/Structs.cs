using System;

namespace LORVEBEX.Types
{
  public enum EAngles
  {
    /// <summary>
    /// A full turn is 1,296,000 units, 3600 per degree. For example, A90 is 324000.
    /// </summary>
    A0 = 0,
    A90 = 32400 * 10,
    A180 = 64800 * 10,
    A270 = 97200 * 10
  } 
   
  [Flags()]
  public enum EAlign
  {
      /// <summary>
      /// Axis bits: 0x03 is horizontal and 0x0C is vertical. Center and Width share one value, as
      /// do Middle and Height, so converting to text shows only one name.
      /// </summary>
      None    = 0
    , Left    = 0x01
    , Right   = 0x02
    , Center  = 0x03
    , Width   = 0x03
    , Top     = 0x04
    , Bottom  = 0x08
    , Middle  = 0x0C
    , Height  = 0x0C
    , Fill    = 0x0F
    , TopLeft = 0x05
    , TopCenter    = 0x07
    , TopRight     = 0x06
    , MiddleLeft   = 0x0D
    , MiddleRight  = 0x0E
    , BottomLeft   = 0x09
    , BottomCenter = 0x0B
    , BottomRight  = 0x0A
  } 
   
  public enum EPenStyle
  { 
      Solid
    , Dash
    , Dot
    , DashDot
    , DashDotDot
  }

  [Flags()]
  public enum EMirrors
  {
     /// <summary>
     /// XY equals X plus Y.
     /// </summary>
     X  = 0x01
  , Y  = 0x02
  , XY = 0x03
  }
    
  public enum EMessageKind { Info, Warning, Error }
    
  /// <summary>
  /// Null is a third state, not a C# null.
  /// </summary>
  public enum ETriState { False, True, Null }
  
  public enum EIconSize {Small,Large,Is24x24,Is48x48,Is64x64} 
    
  public enum ECodeNotation {None,Pascal,Camel}
  
  public enum ERelationalOperators 
  {Less,LessOrEqual,Equal,NotEqual,Greater,GreaterOrEqual}  
  
  ///<summary>Определяет состояние установки компонента</summary>
  ///<param name="None">Компонент не установлен</param>
  ///<param name="Install">Компонент можно установить</param>
  ///<param name="Uninstall">Компонент можно снести</param>
  ///<param name="Modify">Компонент можно модифицировать</param>
  ///<param name="Repair">Компонент можно отремонтировать</param>
  ///<param name="Upgrade">Компонент можно обновить</param>
  ///<param name="CanGetSize">Компонент передает информацию о размере</param>
  ///<param name="Xxxxx">Резерв</param>
  ///<param name="ModifyRemove">Компонент можно модифицировать очистив</param>
  ///<param name="AddLater">Компонент можно отложить для дальнейшей установки</param>
  ///<param name="Unschedule">Компонент может отменить установку</param>
  [Flags()]
  public enum EApplicationCapacities
  {
    None          = 0
  , Install       = 0x0001
  , Uninstall     = 0x0002
  , Modify        = 0x0004
  , Repair        = 0x0008
  , Upgrade       = 0x0010
  , CanGetSize    = 0x0020
  , Xxxxx         = 0x0040
  , ModifyRemove  = 0x0080
  , AddLater      = 0x0100
  , Unschedule    = 0x0200 
  }
  
  ///=EServiceCapacities enum=====================================================
  ///<param name="None">Сервис не установлен</param>
  ///<param name="Stop">Сервис доступен для остановки</param>
  ///<param name="Start">Сервис доступен для запуска</param>
  ///<param name="Pause">Сервис доступен для приостановки</param>
  ///<param name="Continue">Сервис доступен для простановки</param>
  ///<param name="PauseAndContinue">Комбинация паузы и возобновления доступна</param>
  [Flags()]
  public enum EServiceCapacities
  {
    None              = 0
  , Start             = 0x0001
  , Stop              = 0x0002
  , Pause             = 0x0004
  , Continue          = 0x0008
  , PauseAndContinue  = 0x000C
  }

  /// <summary>
  /// A range of positions from SP to EP, EP included; it is empty when EP lies before SP.
  /// </summary>
  public struct Section
  {
    public int SP;
    public int EP;

    public Section(int aSP, int aEP)
    {
      SP = aSP;
      EP = aEP;
    }

    public int Size { get { return EP - SP; } }
    public bool IsEmpty { get { return EP < SP; } }

    public void Sort()
    {
      if (EP < SP) { int lSP = SP; SP = EP; EP = lSP; }
    }

    public void Inflate(int aValue)
    {
      SP -= aValue;
      EP += aValue;
    }
  }

  /// <summary>
  /// The Win32 RECT layout.
  /// </summary>
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
  public struct Rectangle
  {
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;

    public void Assign(System.Drawing.Rectangle aRectangle)
    {
      Left = aRectangle.Left;
      Top = aRectangle.Top;
      Right = aRectangle.Right;
      Bottom = aRectangle.Bottom;
    }
  }

  public class TLogInfoEventArgument : EventArgs
  {
    public string Message;

    public TLogInfoEventArgument(string aMessage)
    {
      Message = aMessage;
    }
  }
}
