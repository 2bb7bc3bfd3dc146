/*
 * Buffer callbacks take a pointer and a size; WaveFormats holds the PCM and float format tags.
 */
using System;

namespace LORVEBEX.Waves
{
  public delegate void BufferFillEventHandler(IntPtr data, int size);
  public delegate void BufferDoneEventHandler(IntPtr data, int size);

  public enum WaveFormats
  {
    Pcm = 1,
    Float = 3
  }
}
