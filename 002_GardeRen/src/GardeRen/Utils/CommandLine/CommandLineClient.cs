/*
 * Singleton client for a command-line service, run as a state machine. The CommandLineClientSystem
 * callbacks only record a ClientState, and Update turns that state into the public callbacks and
 * moves to the next state. Each internal handler subscribes for a single operation and
 * unsubscribes on its first call. The expected order is StartBind, then StartSend once connected,
 * with a receive handler attached only after a send succeeds.
 */
using System;
using System.Net.Sockets;
using UnityEngine;
using LitJson;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using global::CommandLine.Client;
using global::CommandLine;


namespace GardeRen.Utils.CommandLine
{
    public class CommandLineClient : SingletonEntity<CommandLineClient>
    {

        public enum ClientState
        {
            None,
            Connnectting,
            ConnnectComplete,
            ConnnectFailed,
            Connected,
            ConnecctBroken,
            WattingReceive,
            ReceiveComplete,
        }

        private CommandLineClientSystem _commandLineClient;

        public CommandLineClientSystem Client { get { return _commandLineClient; } }

        public Action<bool> connectCallBack;

        public Action<string> receiveCallback;

        public Action helpCallback;

        public Action<string> brokenCallback;

        private ClientState _state;

        private string _reciveLog;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);

            AddComponent<UpdateComponent>();

            _commandLineClient = new CommandLineClientSystem();
        }

        /// <summary>
        /// Defaults target the local machine on port 4268.
        /// </summary>
        public void StartBind(string ip = "127.0.0.1", int port = 4268)
        {
            _commandLineClient.connectCallBack += ConnnectionCallBack;
            _commandLineClient.Connnect(ip, port);
            _state = ClientState.Connnectting;
        }

        private void ConnnectionCallBack(bool flag)
        {
            // Unsubscribing first keeps a later StartBind from leaving two handlers attached.
            _commandLineClient.connectCallBack -= ConnnectionCallBack;
            _state = flag ? ClientState.ConnnectComplete : ClientState.ConnnectFailed;
        }

        public void StartSend(string command)
        {
            _commandLineClient.sendCallback += SendCallback;
            _commandLineClient.Send(command);
        }

        private void SendCallback(bool obj)
        {
            _commandLineClient.sendCallback -= SendCallback;
            // Listening for a reply starts only after the send succeeds; a failed send is reported
            // as a broken connection.
            if (obj)
            {
                _state = ClientState.WattingReceive;
                _commandLineClient.receiveCallback += ReceiveCallback;
            }
            else
            {
                _state = ClientState.ConnecctBroken;
            }
        }

        private void ReceiveCallback(bool flag, string response)
        {
            _commandLineClient.receiveCallback -= ReceiveCallback;

            if (!flag)
            {
                _state = ClientState.ConnecctBroken;
                return;
            }

            // The response is JSON whose _t field names the event class to deserialize into; any
            // other value throws.
            var jsonData = JsonMapper.ToObject(response);

            var type = (string)jsonData["_t"];
            BaseEvent _event = null;

            if (type == "CommandLogResourceEvent")
            {
                _event = JsonMapper.ToObject<CommandLogResourceEvent>(response);
            }
            else if (type == "CommandHelpResourceEvent")
            {
                _event = JsonMapper.ToObject<CommandHelpResourceEvent>(response);
                // The help callback runs here inside the receive handler, not deferred to Update
                // like the others.
                helpCallback?.Invoke();
            }
            else
            {
                throw new Exception("完全不存在的event");
            }

            // The formatted text is held until Update hands it to receiveCallback.
            _reciveLog = _event.FormatToLog();

            _state = ClientState.ReceiveComplete;
        }

        public override void Update()
        {
            base.Update();

            // Each reported state is consumed once: after its callback runs, the state moves to
            // Connected or None, so a callback fires once per event; other states do nothing here.
            switch (_state)
            {
                case ClientState.ConnnectComplete:
                    connectCallBack?.Invoke(true);
                    _state = ClientState.Connected;
                    break;
                case ClientState.ConnnectFailed:
                    connectCallBack?.Invoke(false);
                    _state = ClientState.None;
                    break;
                case ClientState.ConnecctBroken:
                    brokenCallback?.Invoke("未知原因断开连接");
                    _state = ClientState.None;
                    break;
                case ClientState.ReceiveComplete:
                    receiveCallback?.Invoke(_reciveLog);
                    _state = ClientState.Connected;
                    break;
            }
        }
    }


}
