/*
 * Holds the displayed values of one sensor as plain auto-properties with no logic of their own,
 * most of them text and a few numeric, so the whole set can be written and read as a data
 * contract.
 */
using System;
using System.Runtime.Serialization;

namespace USBPowerMeter
{
    /// <summary>
    /// Data contract: member names form the serialized shape, so renaming a property changes what
    /// is written and read.
    /// </summary>
    [DataContractAttribute]
    public class SingleSensorDisplaySettings
    {
        /// <summary>
        /// A new instance starts with null strings and zero numbers. DataContractSerializer reads
        /// only the members present in its input, so members missing from it keep those defaults.
        /// </summary>
        [DataMemberAttribute]
        public String ModelName
        {
            get;
            set;
        }
        [DataMemberAttribute]
        public String ForwardPower
        {
            get;
            set;
        }
        [DataMemberAttribute]
        public String ReversePower
        {
            get;
            set;
        }
        [DataMemberAttribute]
        public String Unit
        {
            get;
            set;
        }
        [DataMemberAttribute]
        public String VideoBW
        {
            get;
            set;
        }
        [DataMemberAttribute]
        public double DutyCycle
        {
            get;
            set;
        }
        [DataMemberAttribute]
        public String RelativeMode
        {
            get;
            set;
        }
        [DataMemberAttribute]
        public double Frequency
        {
            get;
            set;
        }
        [DataMemberAttribute]
        public String ModulationType
        {
            get;
            set;
        }
        [DataMemberAttribute]
        public int Averages
        {
            get;
            set;
        }
        [DataMemberAttribute]
        public double Offset
        {
            get;
            set;
        }
        [DataMemberAttribute]
        public string Range
        {
            get;
            set;
        }
        /// <summary>
        /// Threshold is a double, while Range and RelativeMode are kept as text, so a reader must
        /// handle both kinds when filling the display.
        /// </summary>
        [DataMemberAttribute]
        public double Threshold
        {
            get;
            set;
        }
    }
}
