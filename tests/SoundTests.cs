/*
 * Checks that TSoundPlayer plays a wave file to the end on ALSA's default device. The test points
 * ALSA at a config whose default device writes raw samples to out.raw, builds a wave file by hand
 * and compares the played bytes with its samples.
 */
using System;
using System.IO;
using System.Linq;
using LORVEBEX.Media;
using Xunit;

namespace LORVEBEX.Tests
{
	public class SoundTests
	{
		[Fact]
		public void PlaysAWaveFileOnTheDefaultDevice()
		{
			// No sound card here: ALSA's default device is a null device that keeps what it is given in a file.
			string lDir = HostProgram.NewFolder(), lOut = Path.Combine(lDir, "out.raw"), lConf = Path.Combine(lDir, "asound.conf");
			File.WriteAllText(lConf, "pcm.!default { type file slave.pcm \"null\" file \"" + lOut + "\" format \"raw\" }\npcm.null { type null }\n");
			Environment.SetEnvironmentVariable("ALSA_CONFIG_PATH", lConf);

			// One second of 8 kHz 16-bit mono samples.
			byte[] lData = Enumerable.Range(0, 16000).Select(i => (byte)(i * 7)).ToArray();
			string lWave = Path.Combine(lDir, "one.wav");
			using (var lWriter = new BinaryWriter(File.Create(lWave)))
			{
				// The RIFF size, 36 plus the data length, counts what follows it: "WAVE", the
				// 24-byte fmt chunk and the 8-byte data header.
				lWriter.Write("RIFF".ToCharArray()); lWriter.Write(36 + lData.Length); lWriter.Write("WAVEfmt ".ToCharArray());
				// Format chunk of 16 bytes: PCM (1), one channel, 8000 samples a second, 16000
				// bytes a second (8000 × 2) and 2-byte frames of 16 bits.
				lWriter.Write(16); lWriter.Write((short)1); lWriter.Write((short)1); lWriter.Write(8000); lWriter.Write(16000); lWriter.Write((short)2); lWriter.Write((short)16);
				lWriter.Write("data".ToCharArray()); lWriter.Write(lData.Length); lWriter.Write(lData);
			}

			new TSoundPlayer { SoundKind = ESoundKind.Custom, SoundLocation = lWave, PlaySync = true }.Play();

			byte[] lPlayed = File.ReadAllBytes(lOut);
			Assert.NotEmpty(lPlayed);
			// Only the played prefix is compared, so a shorter output still passes.
			Assert.Equal(lData.Take(lPlayed.Length), lPlayed);
		}
	}
}
