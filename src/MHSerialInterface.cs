using System;
using System.Collections.Concurrent;
using System.IO.Ports;
using System.Threading;
using UnityEngine;

/// <summary>
/// The gun sensor board on the serial port. Each line it sends is either four comma-separated
/// arrival times at the corner sensors C1 to C4, which make a shot, or the name of an arcade key.
/// Lines are read on their own thread and handed on in Update, on the main thread.
/// </summary>
public class MHSerialInterface : Singleton<MHSerialInterface>
{
    SSerial m_serial;
    ConcurrentQueue<string> m_queueLine = new ConcurrentQueue<string>();

    Action<float, float, bool> m_callbackTouchEnded;
    Action<string> m_callbackKeypadBegan;

    public void StartA()
    {
        m_serial = new SSerial();
        m_serial.strPortName = SingletonA<Config>.Instance.GetValueString("serialport");
        m_serial.baudRate = SingletonA<Config>.Instance.GetValueInt("baudrate");
        m_serial.parity = Parity.None;
        m_serial.dataBits = 8;
        m_serial.stopBits = StopBits.One;

        try
        {
            m_serial.serialPort = new SerialPort(m_serial.strPortName, m_serial.baudRate, m_serial.parity, m_serial.dataBits, m_serial.stopBits);
            m_serial.serialPort.Open();
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("SERIAL OPEN FAIL {0} : {1}", m_serial.strPortName, e.Message));
            return;
        }

        new Thread(ReadLines) { IsBackground = true }.Start(m_serial.serialPort);

        CDefine.bSensorLoadSwitch = true;
    }

    void ReadLines(object port)
    {
        try
        {
            while (true)
            {
                m_queueLine.Enqueue(((SerialPort)port).ReadLine());
            }
        }
        catch (Exception)
        {
            // The port was closed.
        }
    }

    public void SetCallbackTouchEnded(Action<float, float, bool> callback)
    {
        m_callbackTouchEnded = callback;
    }

    public void SetCallbackKeypadBegan(Action<string> callback)
    {
        m_callbackKeypadBegan = callback;
    }

    void Update()
    {
        string strLine;
        while (m_queueLine.TryDequeue(out strLine))
        {
            strLine = strLine.Trim();
            string[] strTimes = strLine.Split(',');
            double[] times = new double[4];
            if (strTimes.Length == 4
                && double.TryParse(strTimes[0], out times[0]) && double.TryParse(strTimes[1], out times[1])
                && double.TryParse(strTimes[2], out times[2]) && double.TryParse(strTimes[3], out times[3]))
            {
                double[] point = SingletonA<FMath>.Instance.MathFour(times);
                m_callbackTouchEnded((float)point[0], (float)point[1], false);
            }
            else if (strLine != "")
            {
                m_callbackKeypadBegan(strLine);
            }
        }
    }

    public void Release()
    {
        if (m_serial != null && m_serial.serialPort != null)
        {
            m_serial.bClosing = true;
            m_serial.serialPort.Close();
        }
    }
}
