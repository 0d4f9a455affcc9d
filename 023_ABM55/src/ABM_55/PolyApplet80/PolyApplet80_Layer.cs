/*
 * Exposes the parameter, symmetry, training and matching operations of a PolyApplet80 as methods
 * on one layer object, built on a data base class that holds the shared GlobalData instance gd,
 * the trainer trnh, the matcher matchingHigh and the applet a used for text output. Setters write
 * straight into gd, some clamping or replacing out-of-range values first, and the trainer and
 * matcher are built on that same gd. Symmetry needs a fixed order: setSymDimension must succeed
 * and set symStatus before setSymmetry accepts an option. Matching and ROI methods check isTrained
 * first and return null with a message when nothing is trained.
 */
using Peldador.TransApplet80.Results_1N80;



namespace Peldador.PolyApplet80
{
    /////////////////////////////////////////////////////////////////////////
    //   Sets and Gets Methods, Training and Matching
    /////////////////////////////////////////////////////////////////////////

     class PolyApplet80_Layer : PolyApplet80_Layer_Low
     {


         /*
         *
         * General Parameter Set Up
         *
         **/
        internal PolyApplet80_Layer(PolyApplet80 a1): base(a1)
        {
        }


        // Neural Network

        internal void setNeuralNet(int x)
        {  gd.N = x; }

        internal int getNeuralNet()
        {  return gd.N; }


        /// <summary>
        /// Always returns true; it reads no state, so it says nothing about whether gd.N was set.
        /// </summary>
        internal bool getNeuralNetStatus()
        {
             return true;
        }




         //===============================================
        //    Image Transformation
        //===============================================


        public void setRotationType(int a)
        {  gd.rotationType = a; }

        public int  getRotationType()
        {  return gd.rotationType; }


        public void setTranslationType(int a)
        {  gd.translationType = a; }

        public int  getTranslationType()
        {  return gd.translationType; }




   
        /// <summary>
        /// Stores the raw type in gd, then fills five scaling parameters through the range-checking
        /// properties below; every value written here lies inside those ranges, so none is
        /// replaced. Types 0, 1, 2 and any unlisted type (negative or above 9) get the same set.
        /// For example, type 5 gives scale-down factor 4, small scale increment 2 and small
        /// translation increment 2, while both original-size increments stay 1 for every type.
        /// gd.scalingType keeps an unlisted value as given, so getScalingType can return 12 while
        /// the parameters match type 0.
        /// </summary>
        public void setScalingType(int a)
        {
 
            gd.scalingType = a;

            if(gd.scalingType == 0)
            {
                ScalingType_ScaleDownFactor = 2;
                ScalingType_ScaleIncrement_Small = 3;
                ScalingType_ScaleIncrement_Original = 1;
                ScalingType_TranslationIncrement_Small = 5;
                 ScalingType_TranslationIncrement_Original = 1;  
                return;
            }

            else if(gd.scalingType == 1)
            {
                ScalingType_ScaleDownFactor = 2;
                ScalingType_ScaleIncrement_Small = 3;
                ScalingType_ScaleIncrement_Original = 1;
                ScalingType_TranslationIncrement_Small = 5;
                ScalingType_TranslationIncrement_Original = 1;  
                return;
            }

             else if(gd.scalingType == 2)
             {
                ScalingType_ScaleDownFactor = 2;
                ScalingType_ScaleIncrement_Small = 3;
                ScalingType_ScaleIncrement_Original = 1;
                ScalingType_TranslationIncrement_Small = 5;
                 ScalingType_TranslationIncrement_Original = 1;  
                return;
             }

             else if(gd.scalingType == 3)
             {
                ScalingType_ScaleDownFactor = 2;
                ScalingType_ScaleIncrement_Small = 3;
                ScalingType_ScaleIncrement_Original = 1;
                // Type 3 differs from types 0 to 2 only in the small translation increment, 4
                // instead of 5.
                ScalingType_TranslationIncrement_Small = 4;
                ScalingType_TranslationIncrement_Original = 1;  
                return;
             }


             else if(gd.scalingType == 4)
             {
                ScalingType_ScaleDownFactor = 3;
                ScalingType_ScaleIncrement_Small = 3;
                ScalingType_ScaleIncrement_Original = 1;
                ScalingType_TranslationIncrement_Small = 3;
                ScalingType_TranslationIncrement_Original = 1; 
                return;
             }

             else if(gd.scalingType == 5)
             {
                ScalingType_ScaleDownFactor = 4;
                ScalingType_ScaleIncrement_Small = 2;
                ScalingType_ScaleIncrement_Original = 1;
                ScalingType_TranslationIncrement_Small = 2;
                ScalingType_TranslationIncrement_Original = 1;   
                return;
             }

             else if(gd.scalingType == 6)
             {
                // Types 6, 8 and 9 use 1 for every increment and differ only in the scale-down
                // factor: 4, 5 and 6.
                ScalingType_ScaleDownFactor = 4;
                ScalingType_ScaleIncrement_Small = 1; 
                ScalingType_ScaleIncrement_Original = 1;
                ScalingType_TranslationIncrement_Small = 1;
                ScalingType_TranslationIncrement_Original = 1; 
                return;
             }

             else if(gd.scalingType == 7)
             {
                ScalingType_ScaleDownFactor = 5;
                ScalingType_ScaleIncrement_Small = 2;
                ScalingType_ScaleIncrement_Original = 1;
                ScalingType_TranslationIncrement_Small = 2;
                ScalingType_TranslationIncrement_Original = 1; 
                return;
             }

             else if(gd.scalingType == 8)
             {
                ScalingType_ScaleDownFactor = 5;
                ScalingType_ScaleIncrement_Small = 1;
                ScalingType_ScaleIncrement_Original = 1;
                ScalingType_TranslationIncrement_Small = 1;
                ScalingType_TranslationIncrement_Original = 1; 
                return;
             }

            else if(gd.scalingType == 9)
            {
                ScalingType_ScaleDownFactor = 6;
                ScalingType_ScaleIncrement_Small = 1;
                ScalingType_ScaleIncrement_Original = 1;
                ScalingType_TranslationIncrement_Small = 1;
                ScalingType_TranslationIncrement_Original = 1; 
                return;
            }

            else
            {
                ScalingType_ScaleDownFactor = 2;
                ScalingType_ScaleIncrement_Small = 3;
                ScalingType_ScaleIncrement_Original = 1;
                ScalingType_TranslationIncrement_Small = 5;
                ScalingType_TranslationIncrement_Original = 1; 
                return;
            }

        } // end of setScalingType()

            /// <summary>
            /// Accepts 1 to 6; any other value, zero or negative included, stores the default 2
            /// instead of failing, so the caller gets no sign its value was replaced. Setting this
            /// or the properties below directly only lasts until the next setScalingType call,
            /// which overwrites all five.
            /// </summary>
            public int ScalingType_ScaleDownFactor
             {
                get
                {
                    return   gd.scalingType_ScaleDownFactor; 
                }
            
               set
               {
                 if(value > 0 && value <= 6)
                 {
                    gd.scalingType_ScaleDownFactor = value; 
                    return;
                 }

                 else
                 {
                    gd.scalingType_ScaleDownFactor = 2; 
                    return;
                 }

                }
             }  // end of ScalingType_ScaleDownFactor



             /// <summary>
             /// Accepts 1 to 5; outside that range the default 3 is stored.
             /// </summary>
             public int ScalingType_ScaleIncrement_Small
             {
                get
                {
                    return   gd.scalingType_ScaleIncrement_Small; 
                }
            
               set
               {
                 if(value > 0 && value <= 5)
                 {
                    gd.scalingType_ScaleIncrement_Small = value; 
                    return;
                 }

                 else
                 {
                    gd.scalingType_ScaleIncrement_Small = 3; 
                    return;
                 }

                }
             }  // end of ScalingType_ScaleIncrement_Small

             /// <summary>
             /// Accepts 1 to 5; outside that range the default 1 is stored.
             /// </summary>
             public int ScalingType_ScaleIncrement_Original
             {
                get
                {
                    return   gd.scalingType_ScaleIncrement_Original; 
                }
            
               set
               {
                 if(value > 0 && value <= 5)
                 {
                    gd.scalingType_ScaleIncrement_Original = value; 
                    return;
                 }

                 else
                 {
                    gd.scalingType_ScaleIncrement_Original = 1; 
                    return;
                 }

                }
             }  // ScalingType_ScaleIncrement_Original



             /// <summary>
             /// Accepts 1 to 5; outside that range it falls back to 3, which is not the 5 that
             /// setScalingType uses for types 0 to 2.
             /// </summary>
             public int ScalingType_TranslationIncrement_Small
             {
                get
                {
                    return   gd.scalingType_TranslationIncrement_Small; 
                }
            
               set
               {
                 if(value > 0 && value <= 5)
                 {
                    gd.scalingType_TranslationIncrement_Small = value; 
                    return;
                 }

                 else
                 {
                    gd.scalingType_TranslationIncrement_Small = 3; 
                    return;
                 }

                }
             }  // ScalingType_TranslationIncrement_Small



             /// <summary>
             /// Accepts 1 to 5; outside that range the default 1 is stored.
             /// </summary>
             public int ScalingType_TranslationIncrement_Original
             {
                get
                {
                    return   gd.scalingType_TranslationIncrement_Original; 
                }
            
               set
               {
                 if(value > 0 && value <= 5)
                 {
                    gd.scalingType_TranslationIncrement_Original = value; 
                    return;
                 }

                 else
                 {
                    gd.scalingType_TranslationIncrement_Original = 1; 
                    return;
                 }

                }
             }  // ScalingType_TranslationIncrement_Original




        public int  getScalingType()
        {  return gd.scalingType; }

 

        //===============================================
        //  Control Threshold and Main Area
        //===============================================


        public void setSensitivity (int a)
        {  
             // Stores first and then clamps into 0 to 100: 150 becomes 100 and -3 becomes 0.
             gd.sensitivity = a; 

           if(gd.sensitivity < 0)
            {
                gd.sensitivity = 0;
           }

           if( gd.sensitivity > 100)
           {
               gd.sensitivity = 100;
           }
         }

        public int   getSensitivity ()
        {  return gd.sensitivity;  }


        // 0 <= blurring < infinity

        public void setBlurring (int a)
        {  
            // Only a lower bound is enforced: negative values become 0 and any large positive
            // value is kept.
            gd.blurring = a; 

             if(gd.blurring < 0)
             {  gd.blurring = 0; }

         }

        public int getBlurring ()
        {  return gd.blurring;  }



        public void setBlurringType (int a)
        {  

            // Negative types become 0; no upper bound is checked here.
            gd.blurringType = a; 

            if(gd.blurringType < 0)
            {  gd.blurringType = 0; }

         }

        public int getBlurringType ()
        {  return gd.blurringType;  }


        // 0 <= blurring2 < infinity

          public void setBlurring2 (int x)
        {  
            // Same lower-bound rule as setBlurring: negatives become 0, nothing caps large values.
            gd.blurring2 = x; 

            if(gd.blurring2 < 0)
            {  gd.blurring2 = 0; }  

        }
              
        public int getBlurring2()
        {  return gd.blurring2;  }



        public void setBlurring2Type (int x)
        {  
            // Negative types become 0; other values are stored unchanged.
            gd.blurring2Type = x; 

                if(gd.blurring2Type < 0)
             {  gd.blurring2Type = 0; }  

         
        }
        public int getBlurring2Type ()
        {  return gd.blurring2Type;  }




        //      internalweightCut  
        //      =================  
        //          0 <= internalweightCut


        internal void setInternalThreshold(int x)
        { 

           // Negative cuts are raised to 0; every other value is stored as given.
           gd.internalweightCut = x;

            if(gd.internalweightCut < 0)
            {  gd.internalweightCut = 0; }

         }


        internal int getInternalThreshold ()
        {  return gd.internalweightCut;  }



        //===============================================
        //         Training Control
        //===============================================


        public void setSegmentSize(int a)
        {  gd.segmentSize = a;     }


         /// <summary>
         /// Stores the five arguments in order into gd's x0, y0, x1, y1 and Xstart small-segment
         /// fields, with no ordering or range checks.
         /// </summary>
         public void setTranSmallSegment(int a1, int a2, int a3, int a4, int a5)
        {
            gd.smallTranSegmentx0 = a1;
            gd.smallTranSegmenty0 = a2;
            gd.smallTranSegmentx1 = a3;
            gd.smallTranSegmenty1 = a4;
            gd.smallTranSegmentXstart = a5;
        }


        /// <summary>
        /// Returns whatever setSegmentSize last stored; that setter does no validation.
        /// </summary>
        public int  getSegmentSize()
        {  return gd.segmentSize; }


        /// <summary>
        /// Image type is stored without any range check.
        /// </summary>
        internal void setImageType(int x)
        {  gd.imagetype = x;    }

        internal int getImageType()
        {  return gd.imagetype;   }



        //
        // image symmetry
        // 
        // i.e.     x translational 1D symmetry
        //          x scaling 1D symmetry
        //          x and y translational 2D symmetry
        //          x and y scaling symmetry
        //          rotation symmetry
        //          rotation and scaling symmetry
        //

        //      setSymmetry = aSym
        //     ==============
        //       0: no symmetry
        //       1: x translation symmetry
        //       2: x scaling symmetry
        //       3: x- and y-translation symmetry
        //       4: scaling symmetry on x- and y-axis
        //       5: rotation symmetry
        //       6: rotation and scaling symmetry


        public bool setSymmetry(int aSym)
        {

            // Refuses any option, 0 included, unless the last setSymDimension call succeeded; the
            // index is reset to 0 so no earlier symmetry stays active.
            if( ! symStatus)
            {
            	a.appendText("Set symmetry dimension first!  ");
                gd.SetOfSymmetryIndex = 0;
                return false;
            }
            
            
            // Only options 0 to 6 pass; anything else resets the index to 0 and returns false.
            bool b = (aSym == 0) || (aSym == 1) || (aSym == 1) || (aSym == 2) || (aSym == 2) || (aSym == 3)
            || (aSym == 3) || (aSym == 3 ) || (aSym == 4) || (aSym == 5) || (aSym == 6); 


            if( ! b)
            {  
            	a.appendText("Invalid symmetry option!  ");
                gd.SetOfSymmetryIndex = 0;
                  return false; 
            }



            // Option 0 clears the index and falls through to the final return true; symStatus is
            // left as it was, so another option can follow without calling setSymDimension again.
            if(aSym == 0)
            {   
            	a.appendText("No symmetry! \n  "); 
                gd.SetOfSymmetryIndex = 0;
            }

            else if(aSym == 1)
            {

                // For 1D x-translation the span check applies only when a positive y-dimension was
                // given, and then x-dimension alone must equal the span: x 5 and y 4 over
                // positions 10 to 29 (span 20) is rejected even though 5 × 4 = 20.
                if(gd.bm_SymyDim >  0)
                {
                    if(gd.bm_SymxDim != (gd.bm_SymEnd - gd.bm_SymStart + 1))
                    {
                        a.appendText("Symmetry parameters are inconsistent with 1D x-translation!  ");
                        gd.SetOfSymmetryIndex = 0;
                          return false;
                    }
                }

                  gd.SetOfSymmetryIndex = aSym;
                a.appendText("1D x-translation symmetry!  ");

                return true;

            }

            else if(aSym == 2)
            {

                // Applies only when y-dimension is negative; setSymDimension already required
                // x-dimension to equal the span in that case, so this passes for dimensions stored
                // by that method.
                if(gd.bm_SymyDim < 0)
                {
                    if(gd.bm_SymxDim != (gd.bm_SymEnd - gd.bm_SymStart + 1))
                    {
                        a.appendText("Symmetry parameters are inconsistent with 1D x-scaling!  ");
                        gd.SetOfSymmetryIndex = 0;
                          return false;
                    }    
                }

                gd.SetOfSymmetryIndex = aSym;
                a.appendText("1D x-scale symmetry!  ");

                return true;
            }

            else if(aSym == 3 || aSym == 3 || aSym== 3 || aSym == 4 || aSym == 5 || aSym == 6)
            {

                // Rejects a negative x-dimension, or a negative y-dimension whose product with x
                // differs from the span. With y negative and x positive, x × y is negative while
                // the span is at least 2, so any negative y-dimension fails here: x 20, y -1 over
                // positions 10 to 29 gives -20 against 20.
                if(gd.bm_SymxDim < 0 || (gd.bm_SymyDim < 0 && (gd.bm_SymxDim * gd.bm_SymyDim) != (gd.bm_SymEnd - gd.bm_SymStart + 1)))
                {
                    a.appendText("Parameters are inconsistent with 2D symmetry!  ");
                    gd.SetOfSymmetryIndex = 0;
                      return false;
                }

                  gd.SetOfSymmetryIndex = aSym;

                if(aSym == 3)
                {
                    a.appendText("2D x- and y-translation symmetry! \n ");
                }
                else if(aSym == 4 )
                {
                    a.appendText("2D scale symmetry!\n  ");
                }
                else if(aSym == 5)
                {
                    a.appendText("2D rotation symmetry!\n  ");
                }
                else if(aSym == 6 )
                {
                    a.appendText("2D scale and rotation symmetry!\n  ");
                }

                // A successful 2D option clears symStatus, so every later setSymmetry call is
                // refused until setSymDimension succeeds again; the 1D options leave it set.
                symStatus = false;
                return true;
            }

            // Reached only for option 0, since every other accepted option returns inside its own
            // branch.
            return true;

        }  // end of setSymmetry(int)





        //     This method uses for setting symmetry pattern dimension
        // 
        //     Input Requirement:
        // 
        //         1) "symStart" has to be >= 0. If it is not, there is no symmetry
        //         2) "symEnd" should be >  symStart.
        //         3) symDimension = symEnd - symStart + 1. 
        //
        //         4) xDimension:   dimension of image x-axis.
        //         
        //         5) yDimension:   dimension of image y-axis.


        public bool setSymDimension(int symStart, int symEnd, int xDimension, int yDimension)
        {

            // Every rejection below resets all four symmetry fields to -1 and clears symStatus and
            // the symmetry index, so a failed call also discards dimensions stored by an earlier
            // successful one.
            if(symStart < 0)
            {
                gd.bm_SymStart = -1;
                gd.bm_SymEnd = -1;
                gd.bm_SymxDim = -1;
                gd.bm_SymyDim = -1;

                a.appendText("No Symmetry!  ");
                symStatus = false;
                gd.SetOfSymmetryIndex = 0;
                return false;
            }


            // Equal start and end are rejected too, so an accepted span symEnd - symStart + 1 is
            // always at least 2.
            if(symStart >= symEnd)
            {
                gd.bm_SymStart = -1;
                gd.bm_SymEnd = -1;
                gd.bm_SymxDim = -1;
                gd.bm_SymyDim = -1;
 
                a.appendText(" Invalid Parameters: Start Position >= End Position  ");
                symStatus = false;
                gd.SetOfSymmetryIndex = 0;
                return false;
            }




            // Both dimensions negative means no axis size was given at all.
            if(xDimension < 0 && yDimension < 0 )
            {
                gd.bm_SymStart = -1;
                gd.bm_SymEnd = -1;
                gd.bm_SymxDim = -1;
                gd.bm_SymyDim = -1;

                a.appendText(" Please Enter x-Dimension  ");
                gd.SetOfSymmetryIndex = 0;
                symStatus = false;
                return false;
            }



            // With only an x-dimension (y negative), x must equal the span: start 10 and end 29
            // need x 20.
            if(yDimension < 0 && (xDimension !=  (symEnd - symStart + 1 )))
            {
                gd.bm_SymStart = -1;
                gd.bm_SymEnd = -1;
                gd.bm_SymxDim = -1;
                gd.bm_SymyDim = -1;

                a.appendText(" Parameters are inconsistent ");
                a.appendText(" x-Dimension <> Start Position - End Position + 1  ");
                symStatus = false;
                gd.SetOfSymmetryIndex = 0;
                return false;
            }


            // Mirror case: with only a y-dimension, y must equal the span.
            if(xDimension < 0 && (yDimension !=  (symEnd - symStart + 1 )))
            {
                gd.bm_SymStart = -1;
                gd.bm_SymEnd = -1;
                gd.bm_SymxDim = -1;
                gd.bm_SymyDim = -1;

                a.appendText(" Parameters are inconsistent ");
                a.appendText(" y-Dimension <> Start Position - End Position + 1  ");
                symStatus = false;
                gd.SetOfSymmetryIndex = 0;
                return false;
            }


            // With both positive, their product must equal the span: 4 × 5 passes for positions 10
            // to 29. A zero dimension is not compared with the span by any of these tests, so x 7
            // with y 0 is accepted.
            if((xDimension > 0 && yDimension > 0) &&  ((xDimension * yDimension) != (symEnd - symStart + 1 )))
            {
                gd.bm_SymStart = -1;
                gd.bm_SymEnd = -1;
                gd.bm_SymxDim = -1;
                gd.bm_SymyDim = -1;

                a.appendText(" Parameters are inconsistent ");
                a.appendText(" (x-Dim)*(y-Dim ) <> Start Position - End Position + 1  ");
                symStatus = false;
                gd.SetOfSymmetryIndex = 0;

                return false;
            }



            // all parameters are valid

            gd.bm_SymStart = symStart;
            // Stores the values as given and sets symStatus, the precondition setSymmetry checks;
            // the chosen symmetry index is left unchanged.
            gd.bm_SymEnd = symEnd;
            gd.bm_SymxDim = xDimension;
            gd.bm_SymyDim = yDimension;

            a.appendText("Symmetry Parameters: ");
            a.appendText(" \nSymmetry starts at: " + gd.bm_SymStart);
            a.appendText(" \nSymmetry ends at: " + gd.bm_SymEnd);
            a.appendText(" \nx-Dimension is: " + gd.bm_SymxDim);
            a.appendText(" \ny-Dimension is: " + gd.bm_SymyDim + "\n");

            symStatus = true;
            return true;

        }  // end of setSymDimension()

        /// <summary>
        /// Clears the dimensions and symStatus but leaves the symmetry index, so getSymmetry can
        /// still report an option after this.
        /// </summary>
        public void  deleteSymDimension()
        {
                gd.bm_SymStart = -1;
                gd.bm_SymEnd = -1;
                gd.bm_SymxDim = -1;
                gd.bm_SymyDim = -1;
                symStatus = false;
        }


        public int  getSymmetry()
        {
             return gd.SetOfSymmetryIndex;
        }

        public int getSymmetryStart()
        {
            return gd.bm_SymStart;
        }


        public int getSymmetryEnd()
        {
            return gd.bm_SymEnd;
        }

        public int getSymmetryXDimension()
        {
            return gd.bm_SymxDim;
        }

        public int getSymmetryYDimension()
        {
            return gd.bm_SymyDim;   
        }


        /// <summary>
        /// Clears only the index and prints a message; the stored dimensions and symStatus are
        /// untouched.
        /// </summary>
        public void  deleteSymmetry()
        {
            gd.SetOfSymmetryIndex = 0;
            a.appendText("No symmetry!  ");
        }



        /// <summary>
        /// These ROI accessors read and write gd fields directly, with no validation and no link to
        /// the span checks in setSymDimension.
        /// </summary>
        internal int getSymmetryX()
        {  
            return gd.bm_SymROI_X;  
        }

        internal int getSymmetryY()
        {  
            return gd.bm_SymROI_Y;   
        }

        internal int getSymmetryW()
        {  
            return gd.bm_SymROI_W; 
        }

        internal int getSymmetryH()
        {  
            return gd.bm_SymROI_H; 
        }


        internal void setSymmetryX (int sx)
        { 
          gd.bm_SymROI_X = sx;

        }


        internal void setSymmetryY (int sy)
        { 
           gd.bm_SymROI_Y = sy;
        }


        internal void setSymmetryW (int sw)
        { 
           gd.bm_SymROI_W = sw;
        }

        internal void setSymmetryH (int sh)
        {  
           gd.bm_SymROI_H = sh;
        }



        //===============================================
        //         Training and Matching
        //===============================================

        internal bool train(int[] trainArray)
        {
            // Passes the array straight to the trainer and returns its success flag; the int and
            // char overloads differ only in element type.
            return trnh.train(trainArray);
        }



        // For re-training learned targets 

        internal bool retrain(int[] reTrainArray)
        {
            // Delegated unchanged to the same trnh object that train uses.
            return trnh.retrain(reTrainArray);
        }



        internal bool train(char[] trainArray)
        {
            return trnh.train(trainArray);
        }



        // For re-training learned targets 

        internal bool retrain(char[] reTrainArray)
        {
            return trnh.retrain(reTrainArray);
        }


        //
        //       make sure ABM is trained
        //

        public bool isTrained()
        {
            // Trained state is held by trnh; every match and ROI method below checks this before
            // calling the matcher.
            return trnh.isTrained();
        } 



        /// <summary>
        /// Returns null, not an empty result, when untrained, after appending a message to the
        /// applet's text; callers must check for null before using the result.
        /// </summary>
        internal Results_1N match11(int[] matchArray)
        {

            if(!isTrained())
            {
                a.appendText("Please train ABM first");
                return null;
            }

            return   matchingHigh.match11(matchArray);

        }



        internal Results_1N match11(char[] matchArray)
        {

               if(!isTrained())
               {
                    a.appendText("Please train ABM first");
                    return null;
               }
                    
             return matchingHigh.match11(matchArray);

        }



        /// <summary>
        /// Same untrained guard as match11; only the matcher method that is called differs, here
        /// and in the two variants below.
        /// </summary>
        internal Results_1N match11_US(char[] matchArray)
        {

               if(!isTrained())
               {
                    a.appendText("Please train ABM first");
                    return null;
               }


             return matchingHigh.match11_US(matchArray);

        }



        internal Results_1N match11_Bio(char[] matchArray)
        {

               if(!isTrained())
               {
                    a.appendText("Please train ABM first");
                    return null;
               }


             return matchingHigh.match11_Bio(matchArray);

        }



        internal Results_1N match11_NF(char[] matchArray)
        {

               if(!isTrained())
               {
                    a.appendText("Please train ABM first");
                    return null;
               }


             return matchingHigh.match11_NF(matchArray);

        }




        /// <summary>
        /// Same untrained guard; the directory, file name and ID strings go to the matcher
        /// unchanged.
        /// </summary>
        internal Results_1N getROI(char[] matchArray, string matchingDir, string matchingFileName, string matchingID)
        {


               if(!isTrained())
               {
                    a.appendText("Please train ABM first");
                    return null;
               }  

              return matchingHigh.getROI(matchArray, matchingDir, matchingFileName, matchingID);

        }




           /// <summary>
           /// Overload that also forwards fCode unchanged after the same untrained guard.
           /// </summary>
           internal Results_1N getROI(char[] matchArray, string matchingDir, string matchingFileName, string matchingID, int fCode)
        {


               if(!isTrained())
               {
                    a.appendText("Please train ABM first");
                    return null;
               }  

              return matchingHigh.getROI(matchArray, matchingDir, matchingFileName, matchingID, fCode);

        }



    }



}
