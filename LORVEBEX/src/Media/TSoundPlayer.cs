/*
 * Holds a sound setting made of a kind, a file location and a sync flag, exposed as [Stored]
 * properties. Play does nothing for None and plays the matching SystemSounds entry for the
 * standard kinds. For Custom it plays the file through a SoundPlayer created on first use.
 * ToString shows the kind name, or the file location when the kind is Custom.
 */
namespace LORVEBEX.Media {
	using System.IO;
	using System.Media;

	public class TSoundPlayer {

		private SoundPlayer mSoundPlayer;
		/// <summary>
		/// New instances default to the Asterisk system sound.
		/// </summary>
		private ESoundKind	mSoundKind		= ESoundKind.Asterisk;
		private string		mSoundLocation	= string.Empty;
		private bool		mPlaySync;

		private	SoundPlayer	SoundPlayer {
			get	{
				if (mSoundPlayer == null) {
					mSoundPlayer = new SoundPlayer();
				}
				return mSoundPlayer;
			}
		}

		[Stored]
		public ESoundKind SoundKind {
			get {
				return mSoundKind;
			}
			set	{
				mSoundKind = value;
			}
		}

		[Stored]
		public string SoundLocation {
			get {
				return mSoundLocation;
			}
			set	{
				mSoundLocation = value;
			}
		}

		[Stored]
		public bool PlaySync {
			get	{
				return mPlaySync;
			}
			set	{
				mPlaySync = value;
			}
		}

		public void Play() {
			if (SoundKind == ESoundKind.None) {
				return;
			}
			if (SoundKind == ESoundKind.Custom) {
				// The location is copied to the player only while the player has none and the file
				// exists, so later changes to SoundLocation do not reach a player already given a
				// file.
				if (string.IsNullOrEmpty(SoundPlayer.SoundLocation)) {
					if (File.Exists(SoundLocation)) {
						SoundPlayer.SoundLocation = SoundLocation;
					}
				}
				// If the file was missing, nothing plays, and the copy is tried again on the next
				// call.
				if (!string.IsNullOrEmpty(SoundPlayer.SoundLocation)) {
					// PlaySync blocks until the sound ends, while Play returns at once.
					if (PlaySync) {
						SoundPlayer.PlaySync();
					} else {
						SoundPlayer.Play();
					}
				}
			} else if (SoundKind == ESoundKind.Asterisk) {
				SystemSounds.Asterisk.Play();
			} else if (SoundKind == ESoundKind.Beep) {
				SystemSounds.Beep.Play();
			} else if (SoundKind == ESoundKind.Exclamation) {
				SystemSounds.Exclamation.Play();
			} else if (SoundKind == ESoundKind.Hand) {
				SystemSounds.Hand.Play();
			} else if (SoundKind == ESoundKind.Question) {
				SystemSounds.Question.Play();
			}
		}
	
		public override string ToString() {
			if (SoundKind != ESoundKind.Custom) {
				return SoundKind.ToString();
			}
			return SoundLocation;
		}
	}
}
