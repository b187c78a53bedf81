/*
 * Tracks which of two display slots and which graph is taken, using one shared BitVector32 mask,
 * and turns an ownership change into commands sent to sensors. A caller gets a slot from
 * AssignAvailableDisplayFlags, which marks it in both the shared mask and the caller's copy, and
 * gives it back through ReleaseDisplayFlags. IssueDisplayOwnershipSwitchRequest broadcasts a
 * release to all sensors, then queues release and assign commands for one sensor id, all through
 * one static command record. ReleaseExternalGraph broadcasts only a release. All state is static,
 * so every caller shares the same mask and record.
 */
using System;
using System.Linq;
using System.Collections.Specialized;
namespace USBPowerMeter
{
    public class Display
    {
        /// <summary>
        /// Shared ownership mask; it starts at 0, so both displays and both graphs begin free.
        /// </summary>
        public static BitVector32 myDisplay = new BitVector32(0);
        /// <summary>
        /// CreateMask chains each mask one bit above the one passed in, giving Display1 = 1,
        /// Display2 = 2, intGraph = 4 and extGraph = 8.
        /// </summary>
        public static int Display1 = BitVector32.CreateMask();
        public static int Display2 = BitVector32.CreateMask(Display1);
        public static int intGraph = BitVector32.CreateMask(Display2);
        public static int extGraph = BitVector32.CreateMask(intGraph);

        /// <summary>
        /// Command codes placed in displayCmds.cmdCode; each target has a release code paired with
        /// an assign code.
        /// </summary>
        public static uint RELEASE_DISPLAY_1 = 208;
        public static uint RELEASE_DISPLAY_2 = 209;
        public static uint ASSIGN_DISPLAY_1 = 210;
        public static uint ASSIGN_DISPLAY_2 = 211;
        public static uint RELEASE_INTERNAL_GRAPH = 212;
        public static uint ASSIGN_INTERNAL_GRAPH = 213;
        public static uint RELEASE_EXTERNAL_GRAPH = 214;
        public static uint ASSIGN_EXTERNAL_GRAPH = 215;

        /// <summary>
        /// One static command record is reused by every send: its numeric and text fields are reset
        /// before each use, and only cmdCode changes between sends.
        /// </summary>
        private static MainForm.cmdParam displayCmds;

        /// <summary>
        /// Requests display ownership when the device is instantiated
        /// </summary>
        /// <param name="requestingObject">object of the caller class i.e this</param>
        /// <param name="myFlags">display flags for current caller</param>
        //requesting ownership when the device is instantiated
        public static BitVector32 RequestDisplayFlags(Object requestingObject, BitVector32 myFlags)
        {
            //assigned bit Vector32 is returned
            return myDisplay;
        }

        // releasing display ownership when the device .close() is called
        public static BitVector32 ReleaseDisplayFlags(BitVector32 myFlags)
        {
            // Only one slot is cleared per call, with Display1 checked first, so flags holding
            // both bits (value 3) lose only bit 1. BitVector32 is a struct, so clearing myFlags
            // changes only the local copy, and the caller gets back the shared mask instead.
            if (myFlags[Display1] == true)
            {
                myDisplay[Display1] = false;
                myFlags[Display1] = false;
            }
            else if (myFlags[Display2] == true)
            {
                myDisplay[Display2] = false;
                myFlags[Display2] = false;
            }

            return myDisplay;
        }
        // get available bits from vector32 flags
        public static BitVector32 AssignAvailableDisplayFlags(BitVector32 myFlags)
        {            
            // Display1 is handed out first and Display2 only when Display1 is taken; for example,
            // shared mask 1 becomes 3 and the returned flags get bit 2. With both taken, nothing
            // changes and myFlags comes back as passed.
            if (myDisplay[Display1] == false)
            {
                myDisplay[Display1] = true;
                myFlags[Display1] = true;
            }
            else if (myDisplay[Display2] == false)
            {
                myDisplay[Display2] = true;
                myFlags[Display2] = true;
            }

            return myFlags;
        }

        // issue current display owner to change their display ownership state by
        // sending the corresponding commands to the sensor
        public static void IssueDisplayOwnershipSwitchRequest(int id, BitVector32 newFlags)
        {
            
            displayCmds.doubleParam = 0;
            displayCmds.integerParam = 0;
            displayCmds.stringParam = "";
            
            // For a new owner of Display1, a release is first broadcast to all sensors, then the
            // target sensor is told to release Display2 and take Display1, with pauses of 50 ms
            // and 10 ms between sends. The Display2 block mirrors this, and both blocks run if
            // both bits are set.
            if (newFlags[Display1] == true)
            {
                displayCmds.cmdCode = RELEASE_DISPLAY_1;
                Qcontroller.BroadcastRequestToAllSensors(displayCmds);
                System.Threading.Thread.Sleep(50);
                displayCmds.cmdCode = RELEASE_DISPLAY_2;
                Qcontroller.EnqueueToSensor(id, displayCmds);
                System.Threading.Thread.Sleep(10);
                displayCmds.cmdCode = ASSIGN_DISPLAY_1;
                Qcontroller.EnqueueToSensor(id, displayCmds);
                System.Threading.Thread.Sleep(10);
            }
            if (newFlags[Display2] == true)
            {
                displayCmds.cmdCode = RELEASE_DISPLAY_2;
                Qcontroller.BroadcastRequestToAllSensors(displayCmds);
                System.Threading.Thread.Sleep(50);
                displayCmds.cmdCode = RELEASE_DISPLAY_1;
                Qcontroller.EnqueueToSensor(id, displayCmds);
                System.Threading.Thread.Sleep(10);
                displayCmds.cmdCode = ASSIGN_DISPLAY_2;
                Qcontroller.EnqueueToSensor(id, displayCmds);
                System.Threading.Thread.Sleep(10);
            }

            // Unlike the display blocks, the graph blocks exclude each other, so with both graph
            // bits set only the internal graph is reassigned.
            if (newFlags[intGraph] == true)
            {
                displayCmds.cmdCode = RELEASE_INTERNAL_GRAPH;
                Qcontroller.BroadcastRequestToAllSensors(displayCmds);
                System.Threading.Thread.Sleep(50);
                displayCmds.cmdCode = ASSIGN_INTERNAL_GRAPH;
                Qcontroller.EnqueueToSensor(id, displayCmds);
                System.Threading.Thread.Sleep(10);
            }
            else if (newFlags[extGraph] == true)
            {
                displayCmds.cmdCode = RELEASE_EXTERNAL_GRAPH;
                Qcontroller.BroadcastRequestToAllSensors(displayCmds);
                System.Threading.Thread.Sleep(50);
                displayCmds.cmdCode = ASSIGN_EXTERNAL_GRAPH;
                Qcontroller.EnqueueToSensor(id, displayCmds);
                System.Threading.Thread.Sleep(10);
            }
        }

        public static void ReleaseExternalGraph()
        {
            displayCmds.doubleParam = 0;
            displayCmds.integerParam = 0;
            displayCmds.stringParam = "";

            LogForm.LogStatement("External Graph Released.");
            //Notify all the sensors that the external graph has been closed
            displayCmds.cmdCode = RELEASE_EXTERNAL_GRAPH;
            Qcontroller.BroadcastRequestToAllSensors(displayCmds);
        }

        public static void ChangeInternalGraphMainSettings(int basedOnMode)
        {
            LogForm.LogStatement("Internal Graph Updated with Mode Change");

        }

    }
}
