/*
 * Compares an unknown video fingerprint with a reference fingerprint track by track and builds a
 * result record when enough tracks line up. check validates both fingerprints and caches their
 * signature arrays in fields; matching11 then cuts one track at a time from them through
 * getOneTrack. For each track, arrayMatching slides the shorter track along the longer one and
 * returns the first offset at which the mismatch budgets last long enough, or -1. Too many -1
 * offsets abort the match; otherwise the reference's metadata, plus the avg of the offsets and of
 * the scores, go into a VideoResult. The canPrint fields switch on diagnostic output to h80.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Peldador.TransApplet80.VideoMatchingEngine80 {
	internal class MatchingObject_Type1_11: MatchingObject_Type1_Low11 {
		/// <summary>
		/// These arrays are filled by check and read by matching11. They are replaced on every
		/// call, so check must run before the track loop.
		/// </summary>
		int [] unknownArray;
		int [] referenceArray;

		internal ScoreSystem ss = new ScoreSystem();
		/// <summary>
		/// When true, per-track traces are written. In arrayMatching_ReferenceLonger, per-offset
		/// traces are written only for offsets in [canPrintStart, canPrintEnd).
		/// </summary>
		internal bool canPrint = true;
		//debug
		internal int canPrintStart = 600;
		internal int canPrintEnd = 800;

		internal MatchingObject_Type1_11(Helper80.Helper80 h801, Parameters p1): base(h801, p1) {
		}

		/// <summary>
		/// Logs a message and returns false if either fingerprint is null, has N or M equal to
		/// zero, or if the reference gives no signature array. It also fails when the two M values
		/// differ, because matching11 loops over one M for both fingerprints.
		/// </summary>
		private bool check(VideoFingerPrint.VideoFingerPrint80 fUnkown, VideoFingerPrint.VideoFingerPrint80 fReference) {

			if (fUnkown == null) {
				h80.appendLine("Unknown Fingerprint error!");
				return false;
			} else {
				if (fUnkown.N == 0) {
					h80.appendLine("Unknown Fingerprint error!");
					return false;
				}
				if (fUnkown.M == 0) {
					h80.appendLine("Unknown Fingerprint error!");
					return false;
				}
				unknownArray = null;
				unknownArray = fUnkown.getSignatureAttributes();
			}

			if (fReference == null) {
				h80.appendLine("Unknown Fingerprint error!");
				return false;
			} else {
				if (fReference.N == 0) {
					h80.appendLine("Refrence Fingerprint error!");
					return false;
				}
				if (fReference.M == 0) {
					h80.appendLine("Reference Fingerprint error!");
					return false;
				}
				referenceArray = null;
				referenceArray = fReference.getSignatureAttributes();
				if (referenceArray == null) {
					h80.appendLine("Reference Fingerprint error!");
					return false;
				}
			} // else

			if (fUnkown.M != fReference.M) {
				h80.appendLine("Reference Fingerprint has a different format from Unknown Fingerprint!");
				return false;
			}
			return true;
		} // check

		public VideoResult.VideoResult matching11(VideoFingerPrint.VideoFingerPrint80 fUnkown, VideoFingerPrint.VideoFingerPrint80 fReference) {

			bool b = check(fUnkown, fReference);
			if (b == false) {
				return null;
			}

			// M is the count of tracks looped over below; N is passed along with it to
			// getOneTrack.
			int N1 = fUnkown.N;
			int M1 = fUnkown.M;
			int N2 = fReference.N;
			int M2 = fReference.M;

			// The unknown's N is clipped to the reference's N before the unknown's tracks are
			// taken.
			if (N1 > N2) {
				N1 = N2;
			}

			int[] unknownArray_1_track = null;
			int[] referenceArray_1_track = null;
			int[] iMatchArray = new int[M1];
			int[] trackScoreArray = new int[M1];

			int numNegativeMatchResult = 0;

			int iMatch = 0;
			int trackScore = 0;

			for (int i = 0; i < M1; i++) {
				// get one track from the signature array
				unknownArray_1_track = getOneTrack(unknownArray, i, N1, M1);
				if (unknownArray_1_track == null) {
					h80.appendLine("Unknown Fingerprint Array Error!");
					return null;
				}

				referenceArray_1_track = getOneTrack(referenceArray, i, N2, M2);
				if (referenceArray_1_track == null) {
					h80.appendLine("Unknown Fingerprint Array Error!");
					return null;
				}


				if (canPrint) {
					printArray(unknownArray_1_track, h80);
					printArray(referenceArray_1_track, h80);
				}
				// matching Track
				iMatch = arrayMatching(unknownArray_1_track, referenceArray_1_track, h80);
				if (canPrint) {
					h80.appendLine ("Current match position = " + iMatch + "!\n");
				}

				iMatchArray[i] = iMatch;
				// -1 marks a track with no acceptable offset. Once more than
				// branchToleranceInNUmber tracks have failed, the whole match is dropped; with a
				// tolerance of 1, the second failing track returns null.
				if (iMatch == -1) {
					numNegativeMatchResult++;
					if (numNegativeMatchResult > Parameter.branchToleranceInNUmber) {
						h80.appendText(fReference.getImageName() + "\nNo Match!\n");
						return null;
					}	
				}

				// track score
				trackScore = ss.getTrackScoreType0(iMatch, referenceArray_1_track, unknownArray_1_track, Parameter.streamTolerance, fUnkown.M);
				trackScoreArray[i] = trackScore;
				if (canPrint) {
					h80.appendLine ( "Current score = " + trackScore + "!\n");
				}
			}

			VideoResult.VideoResult vRlt = new VideoResult.VideoResult();
			vRlt.addVideoID(fReference.getID());
			vRlt.addVideoName(fReference.getImageName());
			vRlt.addVideoPath(fReference.getImagePath());
			vRlt.addVideoLengthInSeconds("" + fReference.videoLengthInSeconds);
			vRlt.addCurrentIntervalInMilliSeconds("" + fReference.currentIntervalInMilliSeconds);

			// The start frame is the avg of all per-track offsets, and that includes any -1 left
			// by failing tracks.
			vRlt.addVideoStartInFrameNumber("" + avg(iMatchArray));
			vRlt.addVideoMatchedLengthInFrameNumber("" + fUnkown.videoLengthInSeconds);
			vRlt.addkey0("Key0");
			vRlt.addkey1("Key1");
			vRlt.addkey2("Key2");
			vRlt.addkey3("Key3");
			vRlt.addkey4("Key4");

			int score = avg(trackScoreArray);
			vRlt.addVideoScore("" + score);
			if (vRlt != null) {
				if (vRlt.getStatus()) {
					h80.appendText (fReference.getImageName() + "\n" +  vRlt.getVideoScore(0) + "\n");
				}
			}
			return vRlt;
		} // matching11

		/// <summary>
		/// A reference that is longer than the unknown goes to the first branch. Equal lengths go
		/// to the second branch, where only offset 0 is tried.
		/// </summary>
		private int arrayMatching(int[] unknownArray_1_track, int[] referenceArray_1_track, Helper80.Helper80 h80) {
			//Video File is longer than given Fingerprint
			if (referenceArray_1_track.Length > unknownArray_1_track.Length) {
				
				if (canPrint) {
					h80.appendLine ("Branch 1");
				}
				return arrayMatching_ReferenceLonger(unknownArray_1_track, referenceArray_1_track, h80);
			} else {
				if (canPrint) {
					h80.appendLine ("Branch 2");
				}
				return arrayMatching_RefrenceShorter(unknownArray_1_track, referenceArray_1_track, h80);
			}
		} // arrayMatching

		/// <summary>
		/// Example: unknown length 100, sensitivity 10, blurring 5, lengthTolerance 10. Each offset
		/// starts with sensitivity_0 = 11 and blurring_0 = 6. The scan stops after the sixth
		/// mismatch, and the offset is accepted if j reached at least 90.
		/// </summary>
		private int arrayMatching_ReferenceLonger(int[] unknownArray_1_track, int[] referenceArray_1_track, Helper80.Helper80 h80) {

			int N = 0;
			int i = 0;

			try {
				N = 0;
				N = referenceArray_1_track.Length - unknownArray_1_track.Length;  
				//try to match the shorter Array {unknownArray_1_track[0...M]} to the array from postion i to position i+M 
				// in the long array { referenceArray_1_track}
				for (i=0; i<= N; i++) {

					// Both budgets are reset at every offset, so a failure at one offset does not
					// carry over to the next.
					int sensitivity_0 = unknownArray_1_track.Length * Parameter.sensitivity/100 + 1;
					int blurring_0 = unknownArray_1_track.Length * Parameter.blurring/100 + 1;
					float tolerance_0 = Parameter.streamTolerance / 100.0f;

					if ((canPrint == true) && (i >= canPrintStart) && (i < canPrintEnd)) {
						h80.appendText ("Beging: Position, Blurring, Sensitivity, tolerance = " + i + " " + blurring_0 + " " + sensitivity_0 + " " + tolerance_0 + "\n");
					}

					int j = 0;
					while (j < unknownArray_1_track.Length) {
						if (blurring_0 <=0 ) {
							break;
						} else if (sensitivity_0 <= 0) {
							break;
						}
						// The mismatch measure w is the absolute difference divided by the mean of
						// the pair. A pair counts as a mismatch when w is above tolerance_0.
						int de = Math.Abs(unknownArray_1_track[j] - referenceArray_1_track[j+i]);
						int ps = (unknownArray_1_track[j] + referenceArray_1_track[j+i])/2;
						float w = ((float)de/(float)ps);

						if (w > tolerance_0) {
							blurring_0--;
							// Each mismatch costs one blurring unit. Sensitivity drops only when w
							// is at least 8 times the tolerance: with tolerance 0.2, w=0.5 costs 0
							// and w=1.7 costs 1.
							sensitivity_0 -= (int)( (w)/(8.0f*tolerance_0));
						}
						j = j + 1;
					}

					if ((canPrint == true) && (i >= canPrintStart) && (i < canPrintEnd)) {
						h80.appendText ("Ending: Position, Blurring, Sensitivity, tolerance = " + i + " " + blurring_0 + " " + sensitivity_0 + " " + tolerance_0 + "\n");
						h80.appendText ("Ending: Stop position, unknown length = " + j + " " + unknownArray_1_track.Length + "\n\n");
					}

					// The offset is accepted when the scan got within allowedError samples of the
					// end of the unknown track.
					int allowedError = unknownArray_1_track.Length * Parameter.lengthToleranceInPercentage / 100;
					if (j >= (unknownArray_1_track.Length - allowedError)) {
						return i;
					}
				} // for i 
			} catch (Exception e) {
				h80.appendText (e.ToString() + "\n");
				return -1;
			}
			return -1;
		} // arrayMatching_ReferenceLonger

		private int arrayMatching_RefrenceShorter(int[] unknownArray_1_track, int[] referenceArray_1_track, Helper80.Helper80 h80) {

			int N = 0;
			int i = 0;

			try {
				N = 0;
				// In this branch the reference slides across the unknown, over offsets 0 to
				// unknown length minus reference length.
				N = - (referenceArray_1_track.Length - unknownArray_1_track.Length);
				for (i=0; i<= N; i++) {
					int sensitivity_0 = unknownArray_1_track.Length * Parameter.sensitivity/100 + 1;
					int blurring_0 = unknownArray_1_track.Length * Parameter.blurring/100 + 1;
					float tolerance_0 = Parameter.streamTolerance / 100.0f;
					if (canPrint) {
						h80.appendText ("Standard Blurring, Sensitivity, tolerance = " + blurring_0 + " " + sensitivity_0 + " " + tolerance_0 + "\n");
					}
					int j = 0;
					// Here the scan runs over the reference track's length instead of the
					// unknown's.
					while (j < referenceArray_1_track.Length) {
						if (blurring_0 <=0 ) {
							break;
						} else if (sensitivity_0 <= 0) {
							break;
						}
						int de = Math.Abs(unknownArray_1_track[j+i]  - referenceArray_1_track[j]);
						int ps = (unknownArray_1_track[j+i] + referenceArray_1_track[j])/2;
						float w = ((float)de/ (float)ps);

						if (w > tolerance_0) {
							blurring_0--;
							// The sensitivity cost is w/tolerance, eight times steeper than in the
							// other branch. With tolerance 0.2, w=0.5 costs 2.
							sensitivity_0 -= (int)( (w)/(tolerance_0));
						}
						j++;
					}

					if (canPrint) {
						h80.appendText ("Blurring, Sensitivity, last position = " + blurring_0 + " " + sensitivity_0 + " " + j + "\n");
					}

					// This branch has no length tolerance: j must equal the unknown length
					// exactly.
					if (j == unknownArray_1_track.Length) {
						return i;
					}

				} // for i 
			} catch (Exception e) {
				h80.appendText (e.ToString() + "\n");
				return -1;
			}
			return -1;
		} // arrayMatching_RefrenceShorter

	} // class

} //NameSpace
