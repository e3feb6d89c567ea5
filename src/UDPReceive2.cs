/*
 * Receives head-pose datagrams on UDP port 5550 on a background thread and keeps the latest values
 * in public fields for scene scripts to read. Start launches the thread, ReceiveData binds the
 * socket there and loops for good, and OnApplicationQuit aborts the thread and closes the socket.
 */
using System;

using System.Net;
using System.Net.Sockets;
using System.Threading;

using UnityEngine;


public class UDPReceive2 : MonoBehaviour {

    private Thread receiveThread;
    private UdpClient client;
    private int port;

    // head pose: position in metres, angles in degrees
    public float xPos;
    public float yPos;
    public float zPos;
    public float pitch;
    public float roll;

    public
    void Start () {
        port = 5550;

        receiveThread = new Thread(
            new ThreadStart(ReceiveData));
        receiveThread.IsBackground = true;
        receiveThread.Start();
    }

    void OnApplicationQuit() {
        if (receiveThread != null) {
            receiveThread.Abort();
        }
        if (client != null) {
            client.Close();
        }
    }

    // receive thread
    private
    void ReceiveData() {
        // The socket is bound on the receive thread, so client can still be null when
        // OnApplicationQuit runs soon after Start.
        client = new UdpClient(port);
        while (true) {
            try {
                IPEndPoint anyIP = new IPEndPoint(IPAddress.Any, 0);
                byte[] data = client.Receive(ref anyIP);

                // six little-endian doubles: x, y, z, yaw, pitch, roll
                xPos = (float)BitConverter.ToDouble(data, 0);
                yPos = (float)BitConverter.ToDouble(data, 8);
                zPos = (float)BitConverter.ToDouble(data, 16);
                // The yaw at offset 24 is not read.
                pitch = (float)BitConverter.ToDouble(data, 32);
                roll = (float)BitConverter.ToDouble(data, 40);
            }
            catch (Exception err) {
                print(err.ToString());
            }
        }
    }
}
