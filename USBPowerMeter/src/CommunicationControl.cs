/*
 * Gives the rest of the program one line-oriented interface to a meter, with three
 * implementations: a thin wrapper over a serial port, and two that sit on USB sensor drivers (the
 * GS driver or its simulator, and the BB driver). In the two driver-backed classes, reading
 * BytesToRead pulls one packet from the driver and keeps its text, and the next ReadLine returns
 * that text first. Callers therefore poll BytesToRead and then call ReadLine. In those classes
 * ReadTimeout and BaudRate are only stored and are not handed to the driver.
 */
using System;
using System.Collections.Generic;
using SolvaRel;
using System.IO.Ports;

namespace USBPowerMeter
{
    public abstract class CommunicationControl
    {
        public abstract int ReadTimeout { get; set; }
        public abstract int BaudRate { get; set; }
        public abstract int BytesToRead { get; }
        public abstract void Open();
        public abstract void Close();
        public abstract String ReadLine();
        public abstract void WriteLine(String str);
        public abstract void DiscardInBuffer();
        public abstract void DiscardOutBuffer();
        public abstract bool Write(byte[] buffer);
    }

  /// <summary>
  /// Every member except Write forwards straight to System.IO.Ports.SerialPort, so timeouts, baud
  /// rate and newline handling are the port's own.
  /// </summary>
  public class SerialCommControl : CommunicationControl
  {
      private System.IO.Ports.SerialPort serialPortControl;

      public SerialCommControl(String portName)
      {
          serialPortControl = new SerialPort(portName);
      }

      public override int ReadTimeout
      {
          get { return serialPortControl.ReadTimeout; }
          set { serialPortControl.ReadTimeout = value; }
      }

      public override int BaudRate
      {
          get
          {
              return serialPortControl.BaudRate;
          }
          set { serialPortControl.BaudRate = value; }
      }

      public override int BytesToRead
      {
          get { return serialPortControl.BytesToRead; }
      }

      public override void Open()
      {
          serialPortControl.Open();
      }

      public override void Close()
      {
          serialPortControl.Close();
      }

      public override string ReadLine()
      {
          return serialPortControl.ReadLine();
      }

      public override void WriteLine(string str)
      {
          serialPortControl.WriteLine(str);
      }

      public override void DiscardInBuffer()
      {
          serialPortControl.DiscardInBuffer();
      }

      public override void DiscardOutBuffer()
      {
          serialPortControl.DiscardOutBuffer();
      }
      /// <summary>
      /// Sends nothing and returns false for every buffer, so byte writes over this transport
      /// always report failure.
      /// </summary>
      public override bool Write(byte[] buffer)
      {
          return false;
      }
  }

  public class SocketCommControl : CommunicationControl
  {
      private ISensorDriver gsSensor;
      private int timeOut;
      private int baudRate;
      private String usbDevicePath = "";
      /// <summary>
      /// Holds the text of the packet last read by BytesToRead. ReadLine uses it before asking the
      /// driver for more, and it is emptied after each ReadLine and by DiscardInBuffer.
      /// </summary>
      private String firstReadFromBytesToReadCheck = String.Empty;

      public SocketCommControl(String devicePath)
      {
          usbDevicePath = devicePath;
          gsSensor = CreateGSDriver();
      }

      /// <summary>
      /// The GS driver: the in-process simulator when the UseGSSensorSimulator setting is true.
      /// </summary>
      public static ISensorDriver CreateGSDriver()
      {
          // The comparison is exact and case-sensitive: a missing key (null), "True" or any other
          // value selects the real USB driver.
          if (System.Configuration.ConfigurationManager.AppSettings["UseGSSensorSimulator"] == "true")
              return new GSSensorUsbDriverSimulator();
          return new GSSensorUsbDriver();
      }

      public override int ReadTimeout
      {
          get { return timeOut; }
          set { timeOut = value; }
      }

      public override int BaudRate
      {
          get
          {
              return baudRate;
          }
          set { baudRate = value; }
      }

      public override int BytesToRead
      {
          get
          {
              // Clearing first means a packet that ReadLine has not yet taken is dropped, so
              // reading this property twice in a row loses the first packet. The driver's return
              // value is cast to int to give the count.
              firstReadFromBytesToReadCheck = String.Empty;
              int bytesToRead = (int)gsSensor.ReadPacket(ref firstReadFromBytesToReadCheck);

              return bytesToRead;
          }
      }

      public override void Open()
      {
          // Passes a fixed 15000 to the driver rather than the stored ReadTimeout.
          gsSensor.Open(usbDevicePath, 15000);
      }

      public override void Close()
      {
          gsSensor.Close();
      }

      public override string ReadLine()
      {
          String retVal = String.Empty;

          // Buffered text from BytesToRead is returned first. For example, buffered "A\nB" has its
          // first newline at index 1, before the last index 2, so Remove(2) keeps "A\n" and drops
          // "B". Buffered "A" has no newline, so the driver's next line is appended to it.
          if (firstReadFromBytesToReadCheck.Length > 0)
          {
              if (firstReadFromBytesToReadCheck.IndexOf("\n") < 0)            // Line termination char not found
              {
                  retVal = firstReadFromBytesToReadCheck + gsSensor.ReadLine();
              }
              else
              {
                  int indexOfLineTermination = firstReadFromBytesToReadCheck.IndexOf("\n");
                  if (indexOfLineTermination < (firstReadFromBytesToReadCheck.Length - 1))
                  {
                      firstReadFromBytesToReadCheck = firstReadFromBytesToReadCheck.Remove(indexOfLineTermination + 1);
                  }
                  retVal = firstReadFromBytesToReadCheck;
              }
          }
          else
          {
              retVal = gsSensor.ReadLine();
          }
          // Emptying the buffer here makes the following ReadLine go straight to the driver.
          firstReadFromBytesToReadCheck = String.Empty;
          Console.WriteLine("ReadLine: " + retVal);
          return retVal;
      }

      public override void WriteLine(string str)
      {
          // Both directions are echoed to the console here, unlike in USBCommControl.
          Console.WriteLine("WriteLine: " + str);
          gsSensor.WriteLine(str);
      }

      /// <summary>
      /// Only drops the packet text kept by BytesToRead, because the driver keeps no buffer of its own here.
      /// </summary>
      public override void DiscardInBuffer()
      {
          firstReadFromBytesToReadCheck = String.Empty;
      }

      public override void DiscardOutBuffer()
      {
      }

      public override bool Write(byte[] buffer)
      {
          // Any exception from the driver is caught and reported only as false.
          try
          {
              gsSensor.Write(buffer);
              return true;
          }
          catch
          {
              return false;
          }
      }

      /// <summary>
      /// Returns the same driver instance this object uses, so reads made directly through it
      /// bypass the buffered packet text.
      /// </summary>
      public ISensorDriver GetDriver()
      {
          return gsSensor;
      }
  }
  /// <summary>
  /// Uses the same packet buffering and line logic as SocketCommControl, but it always uses the BB
  /// driver and does not echo to the console.
  /// </summary>
  public class USBCommControl : CommunicationControl
  {
      private BBSensorDriver.IBBSensorDriver bbSensor;
      private int timeOut;
      private int baudRate;
      private String usbDevicePath = "";
      private String firstReadFromBytesToReadCheck = String.Empty;

      public USBCommControl(String devicePath)
      {
          usbDevicePath = devicePath;
          bbSensor = new BBSensorDriver.BBSensorUsbDriver();
      }

      public override int ReadTimeout
      {
          get { return timeOut; }
          set { timeOut = value; }
      }

      public override int BaudRate
      {
          get
          {
              return baudRate;
          }
          set { baudRate = value; }
      }

      public override int BytesToRead
      {
          get
          {
              firstReadFromBytesToReadCheck = String.Empty;
              // As in SocketCommControl, each read of this property replaces any packet text that
              // ReadLine has not yet taken.
              int bytesToRead = (int)bbSensor.ReadPacket(ref firstReadFromBytesToReadCheck);
              return bytesToRead;
          }
      }

      public override void Open()
      {
          bbSensor.Open(usbDevicePath, 15000);
      }

      public override void Close()
      {
          bbSensor.Close();
      }

      public override string ReadLine()
      {
          String retVal = String.Empty;

          if (firstReadFromBytesToReadCheck.Length > 0)
          {
              if (firstReadFromBytesToReadCheck.IndexOf("\n") < 0)            // Line termination char not found
              {
                  retVal = firstReadFromBytesToReadCheck + bbSensor.ReadLine();
              }
              else
              {
                  int indexOfLineTermination = firstReadFromBytesToReadCheck.IndexOf("\n");
                  if (indexOfLineTermination < (firstReadFromBytesToReadCheck.Length - 1))
                  {
                      firstReadFromBytesToReadCheck = firstReadFromBytesToReadCheck.Remove(indexOfLineTermination + 1);
                  }
                  retVal = firstReadFromBytesToReadCheck;
              }

          }
          else
          {
              retVal = bbSensor.ReadLine();
          }
          firstReadFromBytesToReadCheck = String.Empty;
          return retVal;
      }

      public override void WriteLine(string str)
      {
          bbSensor.WriteLine(str);
      }

      public override void DiscardInBuffer()
      {
          firstReadFromBytesToReadCheck = String.Empty;
      }

      public override void DiscardOutBuffer()
      {
      }

      /// <summary>
      /// Driver exceptions become false, as in the GS version.
      /// </summary>
      public override bool Write(byte[] buffer)
      {
          try
          {
              bbSensor.Write(buffer);
              return true;
          }
          catch
          {
              return false;
          }
      }

      public BBSensorDriver.IBBSensorDriver GetDriver()
      {
          return bbSensor;
      }
  }
}
