/*
 * Stores a growing sequence of VideoFingerPrint80 items in a two-level jagged array: an outer
 * array of 10,000 frames, each allocated only when the first item lands in it and filled with
 * 10,000 blank items. Items are addressed by a flat position, split into frame = pos / 10000 and
 * offset = pos % 10000. The list shares one cursor (currPos) between reading and writing. Callers
 * walk it with Reset, EndOfList, CurrentItem and Advance, while InsertAfter appends at lastPos and
 * moves the cursor there. Deletion only marks an item, and page output and the used count skip
 * marked items.
 */
using System;
using Peldador.TransApplet80.VideoFingerPrint;
using System.Text;

namespace Peldador.TransApplet80.VideoFingerPrintList
{
    /// <summary>
    /// Cursor-style contract: Reset must come before EndOfList, CurrentItem and Advance give a full
    /// scan, because a new list starts with the cursor at -1.
    /// </summary>
    public interface I_VideoFingerPrintList
    {
        // check list status
        bool IsEmpty();
        bool IsFull();
        bool Clear();

        // usefull functions for recognizer----
        void Reset();
        bool EndOfList();
        int frame_num();
        int offset_num();
        int  page_num();
        void Advance();
        void AdvanceN(int N);
        void backN(int N);
        VideoFingerPrint80 CurrentItem();
        // ---- end of functions for recognizer

        //insert and delete items
        bool InsertAfter(VideoFingerPrint80 someChar);
        bool delete(VideoFingerPrint80 someChar);
        // statistics
        long getN();
        long getNUsed();
        
    
    }


   
     public class VideoFingerPrintList : I_VideoFingerPrintList
    {
        // define arrays, each array contains maximum limit number of character_elements

        private const int Max_frame = 10000;
        /// <summary>
        /// Capacity per frame and frame count; IsFull compares against limit * limit = 100,000,000
        /// positions.
        /// </summary>
        private const int limit = 10000;
        /// <summary>
        /// Kept one below the live item count, starting at -1, so getNUsed adds 1.
        /// </summary>
        private int N_used;// number of elements that have been used in the array;
        private VideoFingerPrint80[][] data;
        /// <summary>
        /// Flat index of the cursor; -1 on an empty or fresh list.
        /// </summary>
        private long currPos;
        /// <summary>
        /// Flat index of the last inserted item; -1 means empty, so getN returns lastPos + 1.
        /// </summary>
        private long lastPos;
        private int frame;
        private int offset;
        /// <summary>
        /// Index of the last allocated frame, -1 when none; incremented once per createNewFrame in
        /// InsertAfter.
        /// </summary>
        private int pages;
        // end of data;

        // private functions---------------------------

        private bool createList()// create Array
        {
            try
            {
                int count = 0;
                // Only the outer array of frame references is made here; each inner frame stays
                // null until createNewFrame fills it.
                data = new VideoFingerPrint80[Max_frame][];
                while (data == null && count < 120) //try 2 minutes
                {
                    System.GC.Collect(); // call garbage collection;
                    System.Threading.Thread.Sleep(500); // wait for collect
                    count++;
                    data = new VideoFingerPrint80[Max_frame][]; // try again

                }

                if (data == null)
                    throw new Exception("Peldador.TransApplet.Exception: cannot create Array");
            }
            catch { return false; }
            return true;
        }
        // end of private functions ------------


        public VideoFingerPrintList() // constructor
        {
            try
            {
      
                this.createList();
                this.lastPos = -1;
                this.currPos = -1;
                this.pages = -1;
                this.N_used = -1;
            }
            catch { }
        }

        // check the status of the list
        public bool IsEmpty()
        {
            return lastPos == -1;
        }

        public bool IsFull()
        {
            return (lastPos >= (limit * limit));
        }

        private bool clearArray() // only dealocate Ram space
        {
            int i;
            // Computed before lastPos is reset, because it holds the number of the last frame in
            // use.
            long j = lastPos / limit;

            lastPos = currPos = -1;
            N_used = -1;

            try
            {
                if (lastPos > -1)
                {
                    for (i = 0; i <= j; i++)
                    {
                        data[i] = null;

                    }
                }
                data = null;
            }
            catch { return false; }
            System.GC.Collect();
            return true;
        }
        /// <summary>
        /// Reallocates an empty outer array after clearArray, so the list can take inserts again.
        /// </summary>
        public bool Clear()
        {
            this.clearArray();
            try
            {
                createList();
                this.lastPos = -1;
                this.currPos = -1;
                this.pages = -1;
                this.N_used = -1;
            }
            catch { return false; }

            return true;
        }

        //clear the data to make memory avialable

     public void Finalize(){

            // Releases the frames through clearArray; the list needs Clear before further inserts.
            this.clearArray(); 
        }


        //functions to cycle through the data
        public void Reset()
        {
            // On an empty list lastPos is -1, so EndOfList is already true after this.
            currPos = 0;
        }

        public Boolean EndOfList()
        {
            return (currPos > lastPos);
        }

        public int frame_num()
        {
            // Example: currPos 23456 gives frame 2, and offset_num gives 3456.
            return (int) (currPos / limit);

        }

        public int offset_num()
        {
            return (int)(currPos % limit);

        }

        public int page_num() {

            // Returns the number of allocated frames, e.g. 3 when frames 0 to 2 exist.
            return pages +1;
        }

        public void Advance()
        {
            currPos = currPos + 1;
            
        }

        public void AdvanceN(int N)
        {
            currPos = currPos + N;

        }

     public void backN(int N)
     {
         currPos = currPos - N;
     }

        public VideoFingerPrint80 CurrentItem() {

            try {
                // Max_frame equals limit, so this is the same split as frame_num and offset_num. A
                // cursor outside the stored range ends in the catch and yields a fresh blank item
                // instead of throwing.
                int frame_number = (int) (currPos/Max_frame);
                int offset_number = (int) (currPos % Max_frame);
                VideoFingerPrint80 N_item = (VideoFingerPrint80) data[frame_number][offset_number];
                return N_item;
            }
            catch {
                return new VideoFingerPrint80();
            }
           
        }

        //inserting and deleting data points

        public bool InsertAfter(VideoFingerPrint80 someChar)
        {
            // Always appends after the last item, whatever the cursor position, and leaves the
            // cursor on the new item.
            lastPos = lastPos + 1;
            currPos = lastPos;
            
            N_used++;


            // The counters are rolled back before the throw, so a rejected insert leaves the list
            // unchanged.
            if ( IsFull()){
                lastPos = lastPos - 1;
                currPos = lastPos;
                N_used--;
                throw new Exception("Peldador.TransApplet.Exception: Design limit reached. The number of items must be less than " + (Max_frame*Max_frame));
            }
           

            this.frame=frame_num();
            this.offset=offset_num();
       try {
                    
            // Offset 0 marks the first item of a new frame, e.g. position 10000 is frame 1, offset
            // 0, so that frame must be allocated first.
            if (offset == 0){ 
                     bool flagstat;
                flagstat= this.createNewFrame(frame);
                if (flagstat == false)
                {  
                    lastPos = lastPos - 1;
                    currPos = lastPos;
                    N_used--;
                    return false;
                }
                pages++;
                }

                
           
                // The value is written into the blank slot object created by createNewFrame, so
                // every slot must be non-null first.
                bool flag = data[frame][offset].setFingerprint(someChar);
               

                if (flag == false)  
                    return false;
            }
           
            catch { 
                // An exception undoes the position and count increments made at the top.
                currPos = currPos - 1;
                lastPos = lastPos - 1;
                N_used--;
                return false; }
            
            return true;
           
        }

        private bool createNewFrame(int frame)
        {
             
            if (frame > Max_frame)
            {
            
                throw new Exception("Peldador.TransApplet.Exception: cannot create Array");
            }
            
       

            try
            {

                // init frames
                int count = 0;

                data[frame] = new VideoFingerPrint80[Max_frame];
                while (data[frame] == null && count < 120) //try 2 minutes
                {
                    System.GC.Collect(); // call garbage collection;
                    System.Threading.Thread.Sleep(500); // wait for collect
                    count++;
                    data[frame] = new VideoFingerPrint80[Max_frame]; // try again

                }
                if (data[frame] == null)
                    throw new Exception("Peldador.TransApplet.Exception: cannot create Array");


                // Every slot gets its own object, so setFingerprint in InsertAfter and the
                // attribute reads in delete and toPageString never meet null within a frame.
                for (int i = 0; i < Max_frame; i++)
                {
                    data[frame][i] = new VideoFingerPrint80();
                  

                }
            }
            catch
            {
                return false;
            }

            return true;   

 
             
        }

        /// <summary>
        /// Soft delete by ID: scans from the start, so the cursor ends past the last item. Every
        /// matching item gets signature attribute 0 set to -10000. Items already marked are
        /// skipped, so N_used drops once per item. Returns true only if at least one item was newly
        /// marked.
        /// </summary>
        public bool delete(String deleteID)
        {
            bool flag = false;
            try
            {


                // cycle through every data point to find it 

                this.Reset();

                while (!EndOfList())
                {
                    VideoFingerPrint80 someData = CurrentItem();
                    String fingerprint_id = someData.getID();

                    if (fingerprint_id.Equals(deleteID))
                    {
                        int frameP,offsetP;
                        frameP=(int) (currPos/Max_frame);
                        offsetP=(int) (currPos % Max_frame) ;
                        // -10000 in attribute 0 is the deleted mark that toPageString also checks.
                        if (data[frameP][offsetP].getSignatureAttributes(0) != -10000)
                        {
                            data[frameP][offsetP].setSignature_Element_Index(-10000, 0);
                            N_used--;
                            flag = true;
                        }
                    }
                    Advance();
                }
            }
            catch
            {
                return false;
            }

            return flag;

        }

        public bool delete(VideoFingerPrint80 someChar)
        {
            return delete(someChar.getID());
        }
      /// <summary>
      /// Counts every inserted position, including deleted ones; getNUsed gives only the unmarked
      /// ones.
      /// </summary>
      public long getN()
      {
          return lastPos + 1;
      }
       public long getNUsed()
      {
          return N_used + 1;
      }
        //page 
       public int getNumberOfFrames()
        {
            return pages + 1;
        }

        /// <summary>
        /// Builds one CRLF-terminated line per non-deleted item of one frame. A page number outside
        /// 0..pages returns an empty string, and an exception returns its text instead of the page.
        /// </summary>
        public string toPageString(int pageNumber)
        {
            string outputStr = "";

            if (pageNumber < 0) return outputStr;

            if (pageNumber > pages) return outputStr;

            if (pageNumber == pages)
            {
                // The last frame is only partly filled. Example: lastPos 20499 gives offset 499,
                // so slots 0 to 499 are read and the blank slots after it are not.
                int offset_number = (int)(lastPos % Max_frame);
                StringBuilder tmpLine = new StringBuilder();
             
                try
                {

                    for (int i = 0; i <= offset_number; i++)
                    {
                        if (data[pageNumber][i].getSignatureAttributes(0) == -10000) continue; // deleted
                        outputStr = data[pageNumber][i].toString() + '\r' + '\n';
                        tmpLine.Append(outputStr);
                    }
                }
                catch (Exception e)
                {
                    return e.ToString();
                }

                return tmpLine.ToString();
            }
            else
            {
                StringBuilder tmpLine = new StringBuilder();
                try
                {

                    // Earlier frames are full, so all 10,000 slots hold inserted items.
                    for (int i = 0; i < Max_frame; i++)
                    {
                        if (data[pageNumber][i].getSignatureAttributes(0) != -10000)
                        {
                            outputStr = data[pageNumber][i].toString() + '\r' + '\n';
                            tmpLine.Append(outputStr);
                        }
                    }
                }
                catch (Exception e)
                {
                    return e.ToString();
                }

                return tmpLine.ToString();
            }

        }

       public void clearRAM(){

            clearArray();
            
        }

     }//end of class VideoFingerPrintList

} // end of name space
