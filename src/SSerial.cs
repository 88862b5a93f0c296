/*
 * Holds one serial link's SerialPort together with its names, flags and line settings.
 */
using System.IO.Ports;

public class SSerial
    {
    public int nId;
    public bool bClosing;
    public int nCheckPort;
    public string strPortName, strRePortName;

    public SerialPort serialPort;

    public int baudRate;
    public Parity parity;

    public int dataBits;
    public StopBits stopBits;
    }
