/*
 * Decides whether one video fingerprint occurs inside another and, if it does, builds a
 * VideoResult describing the match. matching11 validates both fingerprints through check and hands
 * their flat signature arrays to arrayMatching, which sorts them into a short and a long track and
 * calls arrayMatching_1 to slide the short track along the long one, one frame of M ints at a
 * time. At each offset, matchFrames compares one frame pair, and running blurring and sensitivity
 * budgets decide how many short-track frames pass before the offset is abandoned. Offsets that
 * pass enough frames are scored by ss.getTrackScoreType0, and the first offset reaching
 * streamThreshold is rescored in matching11 and turned into a result by buildVideoResults.
 */
using System;
using System.Windows.Forms;

namespace Peldador.TransApplet80.VideoMatchingEngine80 {
	internal class MatchingObject_Type0_11: MatchingObject_Type0_Low11 {
		/// <summary>
		/// Filled by check with the signature array of the last checked unknown fingerprint;
		/// matching11 declares locals of the same name and fetches the arrays again.
		/// </summary>
		int [] unknownArray;
		int [] referenceArray;
		/// <summary>
		/// Added to a track's blurring budget after a perfect frame score of 100; arrayMatching_1
		/// also adds a scaled share of it for scores from 50 to 99.
		/// </summary>
		float blurringAdjust = 0.9f;

		internal MatchingObject_Type0_11(Helper80.Helper80 h801, Parameters p1): base(h801, p1) {

		}

		/// <summary>
		/// Returns false, after logging a message, when either fingerprint is null, has N or M
		/// equal to 0, has a null reference signature array, or differs from the other in M or in
		/// frame interval; true means both can be compared frame by frame.
		/// </summary>
		internal bool check (VideoFingerPrint.VideoFingerPrint80 fUnkown, VideoFingerPrint.VideoFingerPrint80 fReference) {

			if (canPrint) {
				h80.appendLine("Check video fingerprint!\n");
			}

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

			// The arrays are cut into frames of M ints, so a different M on either side would
			// misalign every frame comparison.
			if (fUnkown.M != fReference.M) {
				h80.appendLine("Reference Fingerprint has a different format from Unknown Fingerprint!");
				return false;
			}

			// Equal intervals are required because frame offsets are converted to and from seconds
			// with the reference interval alone.
			if (fUnkown.currentIntervalInMilliSeconds != fReference.currentIntervalInMilliSeconds) {
				h80.setLine ("Unknown Fingerprint Time Interval: " + fUnkown.currentIntervalInMilliSeconds);
				h80.appendLine ("Reference Fingerprint Time Interval: " +  fReference.currentIntervalInMilliSeconds);
				h80.appendLine ("Different Video Fingerprint Type!");
				return false;
			}
			return true;
		} // check

		/// <summary>
		/// Same pipeline as the two-argument overload, except the offset search in the long track
		/// starts at the frame that startTimeInseconds maps to instead of at 0.
		/// </summary>
		public VideoResult.VideoResult matching11 (VideoFingerPrint.VideoFingerPrint80 fUnkown, VideoFingerPrint.VideoFingerPrint80 fReference, float startTimeInseconds) {

			if (canPrint) {
				h80.appendLine("1 Check fingerprint");
			}
			bool b = check (fUnkown, fReference);
			if (b == false) {
				return null;
			}

			int N1 = fUnkown.N;
			int M1 = fUnkown.M;
			int N2 = fReference.N;
			int M2 = fReference.M;

			if (canPrint) {
				h80.appendLine("2. get array int[]");
			}

			// check has already guaranteed M1 == M2, so M is simply the shared frame width.
			int M = Math.Min (M1, M2);
			int[] unknownArray = null;
			int[] referenceArray = null;
			unknownArray = fUnkown.getSignatureAttributes();
			if (unknownArray == null) {
				h80.appendLine("Unknown Fingerprint Array Error!");
				return null;
			}

			referenceArray = fReference.getSignatureAttributes();
			if (referenceArray == null) {
				h80.appendLine("Unknown Fingerprint Array Error!");
				return null;
			}

			if (canPrint) { 
				printArray (unknownArray, h80);
				printArray (referenceArray, h80);
			}

			// from the start time of short stream, calculate at which frame this should start

			int startFrame = (int)(startTimeInseconds * 1000.0f / fReference.currentIntervalInMilliSeconds);

			if (canPrint) {
				h80.appendLine ("3. match the stream");
				h80.appendLine ("starting frame " + startTimeInseconds + " " + startFrame + "\n");
			}
			// startFrame is truncated, e.g. 12.5 s at a 500 ms interval gives frame 25; if it lies
			// past the last valid offset, arrayMatching returns -1.
			int iMatch =arrayMatching(M, unknownArray, referenceArray, h80, startFrame);

			if (canPrint) {
				h80.appendLine ("Current match position = " + iMatch + "!\n");
			}

			if (canPrint) {
				h80.appendLine ("9. scoring");
			}

			// -1 means no offset reached streamThreshold or an exception was caught during
			// matching.
			if (iMatch == -1) {
				return null;
			}

			// scored with the roles arrayMatching gave them: iMatch is a position in the longer array
			bool unknownShorter = unknownArray.Length < referenceArray.Length;
			// This rescoring uses the same tolerance and frame width as the final test inside
			// arrayMatching_1, so it should reproduce the score that accepted iMatch.
			int trackScore = ss.getTrackScoreType0(iMatch, unknownShorter ? referenceArray : unknownArray, unknownShorter ? unknownArray : referenceArray, Parameter.streamTolerance, fUnkown.M);
			if (canPrint) {		
				h80.appendLine ( "Current score = " + trackScore + "!\n");
			}

			if (canPrint) {	
				h80.appendLine ("10. Output");
			}

			if (trackScore < Parameter.streamThreshold) {
				return null;
			}

			// Also rejects a zero score, which matters when streamThreshold is zero or below and
			// the previous test lets it through.
			if (trackScore == 0) {
				return null;
			}

			VideoResult.VideoResult vRlt = buildVideoResults (fUnkown, fReference, iMatch, trackScore);
			return vRlt;
		} // matching11

		/// <summary>
		/// Searches every offset of the long track from frame 0; otherwise identical to the
		/// overload that takes a start time.
		/// </summary>
		public VideoResult.VideoResult matching11 (VideoFingerPrint.VideoFingerPrint80 fUnkown, VideoFingerPrint.VideoFingerPrint80 fReference) {

			if (canPrint) {
				h80.appendLine("1 Check fingerprint");
			}
			bool b = check (fUnkown, fReference);
			if (b == false) {
				return null;
			}

			int N1 = fUnkown.N;
			int M1 = fUnkown.M;
			int N2 = fReference.N;
			int M2 = fReference.M;

			if (canPrint) {
				h80.appendLine("2. get array int[]");
			}

			int M = Math.Min (M1, M2);
			int[] unknownArray = null;
			int[] referenceArray = null;
			unknownArray = fUnkown.getSignatureAttributes();
			if (unknownArray == null) {
				h80.appendLine("Unknown Fingerprint Array Error!");
				return null;
			}

			referenceArray = fReference.getSignatureAttributes();
			if (referenceArray == null) {
				h80.appendLine("Unknown Fingerprint Array Error!");
				return null;
			}

			if (canPrint) { 
				printArray (unknownArray, h80);
				printArray (referenceArray, h80);
			}

			if (canPrint) {
				h80.appendLine ("3. match the stream");
			}

			int iMatch =arrayMatching(M, unknownArray, referenceArray, h80);

			if (canPrint) {
				h80.appendLine ("Current match position = " + iMatch + "!\n");
			}

			if (canPrint) {
				h80.appendLine ("9. scoring");
			}

			if (iMatch == -1) {
				return null;
			}

			// scored with the roles arrayMatching gave them: iMatch is a position in the longer array
			bool unknownShorter = unknownArray.Length < referenceArray.Length;
			int trackScore = ss.getTrackScoreType0(iMatch, unknownShorter ? referenceArray : unknownArray, unknownShorter ? unknownArray : referenceArray, Parameter.streamTolerance, fUnkown.M);
			if (canPrint) {		
				h80.appendLine ( "Current score = " + trackScore + "!\n");
			}

			if (canPrint) {	
				h80.appendLine ("10. Output");
			}

			if (trackScore < Parameter.streamThreshold) {
				return null;
			}

			if (trackScore == 0) {
				return null;
			}

			VideoResult.VideoResult vRlt = buildVideoResults (fUnkown, fReference, iMatch, trackScore);
			return vRlt;
		} // matching11

		/// <summary>
		/// Fills a VideoResult with the reference video's identity and timing, the matched start
		/// frame and the matched length in frames, then logs the reference name and score when the
		/// result reports a true status.
		/// </summary>
		private VideoResult.VideoResult buildVideoResults (VideoFingerPrint.VideoFingerPrint80 fUnkown, VideoFingerPrint.VideoFingerPrint80 fReference, int iMatch, int trackScore) {
			VideoResult.VideoResult vRlt = new VideoResult.VideoResult();
			vRlt.addVideoID(fReference.getID());
			vRlt.addVideoName(fReference.getImageName());
			vRlt.addVideoPath(fReference.getImagePath());
			vRlt.addVideoLengthInSeconds("" + fReference.videoLengthInSeconds);
			vRlt.addCurrentIntervalInMilliSeconds("" + fReference.currentIntervalInMilliSeconds);

			vRlt.addVideoStartInFrameNumber("" + iMatch);
			// Matched length is the unknown video's duration expressed in reference frames, e.g.
			// 30 s at 500 ms per frame gives 60.
			vRlt.addVideoMatchedLengthInFrameNumber("" + (int)(fUnkown.videoLengthInSeconds*1000/fReference.currentIntervalInMilliSeconds));

			// special case when the unknown video is longer than the reference video
			if (fUnkown.videoLengthInSeconds > fReference.videoLengthInSeconds) {
				// When the unknown is the longer video, start 0 and the reference length in frames
				// are added as well; what a second add does to the earlier values is decided by
				// VideoResult.
				vRlt.addVideoStartInFrameNumber("" + 0);
				vRlt.addVideoMatchedLengthInFrameNumber("" + (int)(fReference.videoLengthInSeconds*1000/fReference.currentIntervalInMilliSeconds));
			}

			// The key fields are filled with fixed labels, not with values from either
			// fingerprint.
			vRlt.addkey0("Key0");
			vRlt.addkey1("Key1");
			vRlt.addkey2("Key2");
			vRlt.addkey3("Key3");
			vRlt.addkey4("Key4");
			vRlt.addVideoScore("" + trackScore);
			if (vRlt != null) {
				if (vRlt.getStatus()) {
					h80.appendText (fReference.getImageName() + "\n" +  trackScore + "\n");
				}
			}

			return vRlt;
		}

		/// <summary>
		/// Extracts frame index_j_i of the long track and frame index_j of the short track, M ints
		/// each, and returns match_one_frame's score for the pair; the -1 returned on an extraction
		/// failure reaches the callers like any negative frame score and is treated as a mismatch.
		/// </summary>
		public int matchFrames(int index_j, int[] shortArray, int index_j_i, int[] longArray, int M, int currentSensitivity, int currentBlurring, float currentTolerance, int i) {
			int[] shortArray_1_frame = null;
			int[] longArray_1_frame = null;
			int matchFramesScore = 0;
			longArray_1_frame = getOneFrame(longArray, index_j_i, M);
			if (longArray_1_frame == null) {
				h80.appendLine("Fingerprint Array Error (1)!");
				return -1;
			}
			shortArray_1_frame = getOneFrame(shortArray, index_j, M);
			if (shortArray_1_frame == null) {
				h80.appendLine("Fingerprint Array Error (2)!");
				return -1;
			}
			// Frame dumps are limited to offsets i inside the canPrintStart to canPrintEnd window
			// to keep the log short.
			if ((canPrint == true) && (i >= canPrintStart) && (i < canPrintEnd)) {
				printArray (longArray_1_frame, h80);
				printArray (shortArray_1_frame, h80);
			}

			matchFramesScore = match_one_frame(longArray_1_frame, shortArray_1_frame, 
				currentSensitivity, currentBlurring, currentTolerance, i);

			return matchFramesScore;
		} // matchFrames

		/// <summary>
		/// The shorter array becomes the short track; on equal lengths the reference array is taken
		/// as short and the unknown as long.
		/// </summary>
		private int arrayMatching(int M, int[] unknownArray, int[] referenceArray, Helper80.Helper80 h80) {
			if (canPrint) {
				h80.appendLine ("4. Short video == unknown, lon video = reference");
			}

			int[] longArray = null;
			int[] shortArray = null;

			// refrence: long video as data base, unknow, short one 
			if (unknownArray.Length < referenceArray.Length) {
				longArray = referenceArray;
				shortArray = unknownArray;
			} else {
				shortArray = referenceArray;
				longArray = unknownArray;
			}
			// arrayMatching_1 names its parameters unknown and reference, but they receive the
			// short and long tracks in that order.
			return arrayMatching_1(M, shortArray, longArray, h80);
		} // arrayMatching

		/// <summary>
		/// Searches the long track from offset 0.
		/// </summary>
		private int arrayMatching_1(int M, int[] unknownArray_1_track, int[] referenceArray_1_track,  Helper80.Helper80 h80) {
			return arrayMatching_1(M, unknownArray_1_track, referenceArray_1_track, h80, 0);
		} // arrayMatching_1


		/// <summary>
		/// Earlier form of the offset search: it always starts at offset 0, leaves blurring
		/// unchanged for frame scores between 0 and 99, scores candidates with singelFrameTolerance
		/// instead of streamTolerance, and requires trackScore to exceed streamThreshold rather
		/// than reach it.
		/// </summary>
		private int arrayMatching_1_ols(int M, int[] unknownArray_1_track, int[] referenceArray_1_track, Helper80.Helper80 h80) {
			int singleFrameSensitivity = 0;
			int singelFrameBlurring = 0;
			float singelFrameTolerance = 0;
			int frameMatchingPosition = 0;
			int track_frame_position = 0;

			int sensitivity = 0; float blurring =0;
			float tolerance = 0;
			int lastPng = 0;
			int errorOfFrames = 0;
			int acceptedFrames = 0;
			int trackScore = 0;

			try {
				if (canPrint) {
					h80.appendLine("5. Single Frame parameter");
				}
				singleFrameSensitivity = M * Parameter.singleFrameSensitivity / 100 + 1;
				singelFrameBlurring = M * Parameter.singelFrameBlurring / 100 + 1;
				singelFrameTolerance = Parameter.singelFrameTolerance / 100.0f;
				if (canPrint) {
					h80.appendText("Begening: Position, Blurring, Sensitivity, tolerance = " + singelFrameBlurring + " " + singleFrameSensitivity + " " + singelFrameTolerance + "\n");
				}

				if (canPrint) {
					h80.appendLine("6. Loop Through stream");
				}
				frameMatchingPosition = 0;
				// Last offset at which the whole short track still fits inside the long one.
				frameMatchingPosition = (referenceArray_1_track.Length - unknownArray_1_track.Length)/M;
				for (lastPng = 0; lastPng<= frameMatchingPosition; lastPng++) {
					sensitivity = (unknownArray_1_track.Length /M) * Parameter.sensitivity/100 + 1;
					blurring = (unknownArray_1_track.Length /M) * Parameter.blurring/100 + 1;
					tolerance = Parameter.streamTolerance / 100.0f;

					if ((canPrint == true) && (lastPng >= canPrintStart) && (lastPng < canPrintEnd)) {
						h80.appendLine("7. Single unknown video vs fixed single reference Video matching");
						h80.appendLine ("Current matching position = " + lastPng);
					}

					track_frame_position = 0;
					while (track_frame_position < unknownArray_1_track.Length/M) {
						if (blurring <=0 ) {
							break;
						} else if (sensitivity <= 0) {
							break;
						}
						int ifmth = 0;

						if ((canPrint == true) && (lastPng >= canPrintStart) && (lastPng < canPrintEnd)) {
							h80.appendLine ("Current position in reference stream j : " + track_frame_position);
						}

						ifmth = matchFrames(track_frame_position, unknownArray_1_track, track_frame_position + lastPng, referenceArray_1_track, M,
							singleFrameSensitivity, singelFrameBlurring, singelFrameTolerance, lastPng);

						if ((canPrint == true) && (lastPng >= canPrintStart) && (lastPng < canPrintEnd)) {
							h80.appendText ("Ending: stream matching score = " + ifmth + "\n");
						}
						// negative, too different
						if (ifmth < 0) {
							blurring--;
							// The sensitivity budget falls in proportion to how negative the frame
							// score was, scaled by StreamSensitivityFactor times the stream
							// tolerance.
							sensitivity -= (int)( (Math.Abs(ifmth))/(StreamSensitivityFactor*tolerance));
						} 

						// exact match, blur more 
						if (ifmth == 100) {
							blurring += blurringAdjust;
						}

						if ((canPrint == true) && (lastPng >= canPrintStart) && (lastPng < canPrintEnd)) {
							h80.appendText(" Blurring, Sensitivity, frame score " + blurring + " " + sensitivity + " " + ifmth + "\n");
						}
						track_frame_position++;
					} // while

					if ((canPrint == true) && (lastPng > canPrintStart) && (lastPng < canPrintEnd)) {
						h80.appendText ("Ending: stream Position (i), Blurring, Sensitivity, tolerance = " + lastPng + " " + blurring + " " + sensitivity + " " + tolerance + "\n");
						h80.appendText ("Ending: Stop position (j), unknown length = " + track_frame_position + " " + unknownArray_1_track.Length/M + "\n\n");
					}


					errorOfFrames = (unknownArray_1_track.Length / M) * Parameter.lengthToleranceInPercentage/100;
					acceptedFrames = unknownArray_1_track.Length / M - errorOfFrames;

					if (canPrint) {
						h80.appendText ("current stop position,  allowed error, accepted length " + track_frame_position + " " + errorOfFrames + " " + acceptedFrames + "\n");
					}

					if (track_frame_position >= acceptedFrames) {
						// Only reached when enough short-track frames were compared before a
						// budget ran out.
						trackScore = ss.getTrackScoreType0(lastPng, referenceArray_1_track, unknownArray_1_track, Parameter.singelFrameTolerance, M);

						if (trackScore > Parameter.streamThreshold) {
							return lastPng;
						}
					} // if

				} // for lastPng
			} catch (Exception e) {
				h80.appendText (e.ToString() + "\n");
				return -1;
			}
			return -1;
		} // arrayMatching_1

		private int arrayMatching(int M, int[] unknownArray, int[] referenceArray, Helper80.Helper80 h80, int startTimeInFrame) {
			if (canPrint) {
				h80.appendLine ("4. Short video == unknown, lon video = reference");
			}

			int[] longArray = null;
			int[] shortArray = null;

			// refrence: long video as data base, unknow, short one 
			if (unknownArray.Length < referenceArray.Length) {
				longArray = referenceArray;
				shortArray = unknownArray;
			} else {
				shortArray = referenceArray;
				longArray = unknownArray;
			}
			return arrayMatching_1(M, shortArray, longArray, h80, startTimeInFrame);
		} // arrayMatching

		/// <summary>
		/// Returns the first frame offset in the long track, from startTimeInFrame up to the last
		/// offset where the short track fits, at which the short track matches well enough, or -1
		/// when none does or an exception occurs. At each offset it walks the short track frame by
		/// frame while two budgets, blurring and sensitivity, stay positive; the number of frames
		/// walked before a budget ran out decides whether the offset is scored as a whole track.
		/// </summary>
		private int arrayMatching_1(int M, int[] unknownArray_1_track, int[] referenceArray_1_track, Helper80.Helper80 h80, int startTimeInFrame) {
			int singleFrameSensitivity = 0;
			int singelFrameBlurring = 0;
			float singelFrameTolerance = 0;
			int frameMatchingPosition = 0;
			int track_frame_position = 0;

			int sensitivity = 0; float blurring =0;
			float tolerance = 0;
			int lastPng = 0;
			int errorOfFrames = 0;
			int acceptedFrames = 0;
			int trackScore = 0;

			try {
				if (canPrint) {
					h80.appendLine("5. Single Frame parameter");
				}
				// Per-frame thresholds are percentages of the frame width plus 1, so they are
				// never 0, e.g. M = 32 and 10 percent gives 3 + 1 = 4.
				singleFrameSensitivity = M * Parameter.singleFrameSensitivity / 100 + 1;
				singelFrameBlurring = M * Parameter.singelFrameBlurring / 100 + 1;
				singelFrameTolerance = Parameter.singelFrameTolerance / 100.0f;
				if (canPrint) {
					h80.appendText("Begening: Position, Blurring, Sensitivity, tolerance = " + singelFrameBlurring + " " + singleFrameSensitivity + " " + singelFrameTolerance + "\n");
				}

				if (canPrint) {
					h80.appendLine("6. Loop Through stream");
				}
				frameMatchingPosition = 0;
				// E.g. a long track of 100 frames and a short one of 20 give offsets 0 to 80, 81
				// candidates; a short track longer than the long one makes this negative and no
				// offset is tried.
				frameMatchingPosition = (referenceArray_1_track.Length - unknownArray_1_track.Length)/M;
				for (lastPng = startTimeInFrame; lastPng<= frameMatchingPosition; lastPng++) {
					if (canPrint) {
						h80.appendLine ("===================================================");
						h80.appendLine ("start position: "  + lastPng);
					}

					// Both budgets are reset for each offset and scale with the short track's
					// frame count, e.g. 20 frames at 20 percent gives 4 + 1 = 5; the division is
					// done in integers before blurring becomes a float.
					sensitivity = (unknownArray_1_track.Length /M) * Parameter.sensitivity/100 + 1;
					blurring = (unknownArray_1_track.Length /M) * Parameter.blurring/100 + 1;
					tolerance = Parameter.streamTolerance / 100.0f;

					if ((canPrint == true) && (lastPng >= canPrintStart) && (lastPng < canPrintEnd)) {
						h80.appendLine("7. Single unknown video vs fixed single reference Video matching");
						h80.appendLine ("Current matching position = " + lastPng);
					}

					track_frame_position = 0;
					// The loop ends either after all short frames or as soon as a budget reaches
					// 0, leaving track_frame_position as the number of frames compared.
					while (track_frame_position < unknownArray_1_track.Length/M) {
						if (blurring <=0 ) {
							break;
						} else if (sensitivity <= 0) {
							break;
						}
						int ifmth = 0;

						if ((canPrint == true) && (lastPng >= canPrintStart) && (lastPng < canPrintEnd)) {
							h80.appendLine ("Current position in reference stream j : " + track_frame_position);
						}

						ifmth = matchFrames(track_frame_position, unknownArray_1_track, track_frame_position + lastPng, referenceArray_1_track, M,
							singleFrameSensitivity, singelFrameBlurring, singelFrameTolerance, lastPng);

						if ((canPrint == true) && (lastPng >= canPrintStart) && (lastPng < canPrintEnd)) {
							h80.appendText ("Ending: stream matching score = " + ifmth + "\n");
						}
						// negative, too different
						if (ifmth < 0) {
							blurring--;
							// Worse frames cost more sensitivity; each negative frame also costs
							// exactly one unit of blurring.
							sensitivity -= (int)( (Math.Abs(ifmth))/(StreamSensitivityFactor*tolerance));
						} // exact match, blur more 
						else if (ifmth == 100) {
							blurring += blurringAdjust;
						} else if (ifmth >= 50) {
							blurring += blurringAdjust * (ifmth/200.0f);
						}

						if ((canPrint == true) && (lastPng >= canPrintStart) && (lastPng < canPrintEnd)) {
							h80.appendText(" Blurring, Sensitivity, frame score " + blurring + " " + sensitivity + " " + ifmth + "\n");
						}

						track_frame_position++;
					} // while

					if ((canPrint == true) && (lastPng >= canPrintStart) && (lastPng < canPrintEnd)) {
						h80.appendText ("Ending: stream Position (i), Blurring, Sensitivity, tolerance = " + lastPng + " " + blurring + " " + sensitivity + " " + tolerance + "\n");
						h80.appendText ("Ending: Stop position (j), unknown length = " + track_frame_position + " " + unknownArray_1_track.Length/M + "\n\n");
					}

					// Up to lengthToleranceInPercentage of the short frames may be left unchecked,
					// e.g. 20 frames at 10 percent allows 2 missing, so 18 must be compared.
					errorOfFrames = (unknownArray_1_track.Length / M) * Parameter.lengthToleranceInPercentage/100;
					acceptedFrames = unknownArray_1_track.Length / M - errorOfFrames;

					if (canPrint) {
						h80.appendText ("current stop position,  allowed error, accepted length , track position " + track_frame_position + " " + errorOfFrames + " " + acceptedFrames + " " + lastPng +  "\n");
					}

					if (track_frame_position >= acceptedFrames) {
						trackScore = ss.getTrackScoreType0(lastPng, referenceArray_1_track, unknownArray_1_track, Parameter.streamTolerance, M);

						if (canPrint) {
							h80.appendText ("current score " + trackScore + "\n");
						}

						// The first qualifying offset wins; later offsets are not examined even if
						// they would score higher.
						if (trackScore >= Parameter.streamThreshold){
							return lastPng;
						}
					} // if

				} // for lastPng
			} catch (Exception e) {
				// Any exception during frame extraction or scoring is logged and turns into "no
				// match" instead of propagating to matching11.
				h80.appendText (e.ToString() + "\n");
				return -1;
			}
			return -1;
		} // arrayMatching_1
	} // class
}
