/*
 * A background thread listens for UDP text datagrams on port 8051. Each datagram is decoded as
 * UTF-8 and trimmed; exact "show" or "hide" calls cscommands right away on that thread. Every
 * message then gets a newline and is stored as the latest command and appended to a running log.
 * Each frame, Update takes the latest command, clears it and routes it to jscommands by keyword.
 * OnApplicationQuit aborts the thread and closes the socket.
 */
using System;

using System.Text;

using System.Net;
using System.Net.Sockets;
using System.Threading;

using UnityEngine;


public class UDPReceive : MonoBehaviour {

    private Thread receiveThread;
    private UdpClient client;
    private int port;

    public JSCommands jscommands;
    public CSCommands cscommands;

    public string lastReceivedCommand = string.Empty;
    public string allReceivedCommands = string.Empty;

    // Use this for initialization
    public
    void Start () {
	    init();
    }

    // Init
    private
    void init() {

        port = 8051;
        
        print("Test-Sending to this Port: nc -u 127.0.0.1  " + port);
        


        receiveThread = new Thread(
            new ThreadStart(ReceiveData));
        // A background thread does not keep the process alive, so the endless blocking loop cannot
        // stop the application from exiting.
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

    void Update() {
        // take and clear in one step, so a command stored meanwhile is not lost
        string command = Interlocked.Exchange(ref lastReceivedCommand, String.Empty);
        // The checks look for substrings in separate ifs, so a command holding several keywords
        // runs each matching handler, and an empty string runs none.
        if (command.IndexOf("pos") > -1)
        {
            jscommands.pos(command);
        }

        if (command.IndexOf("rotp") > -1)
        {
            jscommands.rotPlayer(command);
        }

        if (command.IndexOf("rotc") > -1)
        {
            jscommands.rotCamera(command);    
        }
    }
    
    


    // receive thread
    private
    void ReceiveData() {
        // The client is created on the receive thread, so it can still be null when
        // OnApplicationQuit runs.
        client = new UdpClient(port);
        while (true) {
            try {
                // IPAddress.Any with port 0 accepts a datagram from any sender, and Receive blocks
                // until one arrives.
                IPEndPoint anyIP = new IPEndPoint(IPAddress.Any, 0);
                byte[] data = client.Receive(ref anyIP);
                
                
                // decode data gram
                
                string text = Encoding.UTF8.GetString(data).Trim();

                if (text == "show")
                {
                    cscommands.show();
                }

                if (text == "hide")
                {
                    cscommands.hide();
                }

                

                text = text + "\n";


                print(">> " + text);
                // Only the newest message is kept until the next Update; a later one replaces it,
                // while allReceivedCommands keeps every message.
                lastReceivedCommand = text;
                allReceivedCommands += text;
            }
            catch (Exception err) {
                // The exception is printed and the loop goes on, so one failed receive does not
                // stop listening.
                print(err.ToString());
            }
        }
    }
}
