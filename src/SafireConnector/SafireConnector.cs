/*
 * Connects the program to a people-counting network camera over HTTP and turns its line-crossing
 * count events into log entries and a one-row table per event. ConnectEthernet runs the setup in a
 * fixed order. It reads the camera's port configuration, subscribes to PASSLINECOUNT results on
 * the long-polling port, points the camera's alarm server at the configured server address, sets
 * Connected, and then starts StartGetPullMessages on a background task. That loop keeps requesting
 * events while Connected stays true and passes each body to ProcessCountingData and
 * NotifyCountingEvent; after repeated failures it calls Disconnect and ConnectEthernet again. Most
 * other overrides of the base device contract either return a fixed value or record an error code
 * and report it to the base class.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Configuration;
using System.Xml;
using DeviceConnections;
using AccessUtils;

namespace SafireConnector
{
    /// <summary>
    /// The HTTP code below uses _ip, _port, the login and password, and the server address pair;
    /// the remaining constructor flags are only handed to the base class.
    /// </summary>
    public class SafireConnector : DeviceConnection
    {
        /// <summary>
        /// Main client on the camera's configured port. ConnectEthernet creates it for
        /// GetPortConfig, and Disconnect disposes it and sets it to null.
        /// </summary>
        private HttpClient _httpClient;
        /// <summary>
        /// Client bound to the long-polling port with a 60-second timeout. SetSubscribe builds it
        /// and sends one request on it, and Disconnect releases it; the event loop uses its own
        /// short-lived clients instead.
        /// </summary>
        private HttpClient _longPollingClient;
        /// <summary>
        /// Address and port that SetAlarmServerConfig writes into the camera's alarm server
        /// settings; both are fixed once the constructor finishes.
        /// </summary>
        private string _serverIp;
        private int _serverPort;
        /// <summary>
        /// Used to build the long-polling client and the default subscription URL. It is replaced
        /// only when GetPortConfig returns a value that parses, and nothing resets it, so a later
        /// connect whose reply lacks the tag reuses the port found earlier.
        /// </summary>
        private int _longPollingPort = 8080;  // Valor padrão, será substituído pelo valor do dispositivo
        /// <summary>
        /// Absolute URL that the event loop polls. SetSubscribe sets it from the reply's
        /// serverAddress, and if it is still null or empty when the loop starts, a default on the
        /// long-polling port is filled in. Disconnect does not clear it, so it carries over to the
        /// next connect.
        /// </summary>
        private string _subscriptionUrl;      // URL de subscrição para longPolling

        /// <summary>
        /// Passes most settings straight to the base class, with two fixed false values inserted
        /// after the password. Only the alarm server address and port are decided here, from
        /// application settings first and from the arguments second.
        /// </summary>
        public SafireConnector(
            string idDevice, string name, string location, string ip, int port,
            string serverIp, int serverPort,
            string clientId, string database, bool enable,
            string communicationLogin, string communicationPassword,
            bool timeDevice, bool accessDevice,
            bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion,
            bool needSentTwoCards, int numberToAddTwoCards, bool useGroups,
            int addHoursInDaylightSavings, int deviceTimeZone, int valueAddInSummerTime,
            bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice,
            int secondsToIgnoreMovementsFromIntegrationDevice, bool realTimeMovs)
            : base(idDevice, name, location, ip, port, enable, communicationLogin, communicationPassword,
            false, false, timeDevice, accessDevice, deleteMovimentsAfterImport, isIntegrated, needCardConversion,
            needSentTwoCards, numberToAddTwoCards, useGroups, addHoursInDaylightSavings, deviceTimeZone,
            valueAddInSummerTime, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice,
            secondsToIgnoreMovementsFromIntegrationDevice, realTimeMovs)
        {
            // Usar valores do app.config se disponíveis
            string configServerIp = ConfigurationManager.AppSettings["externalServerIp"] != null
                ? ConfigurationManager.AppSettings["externalServerIp"]
                : string.Empty;

            string configServerPort = ConfigurationManager.AppSettings["externalServerPort"] != null
                ? ConfigurationManager.AppSettings["externalServerPort"]
                : string.Empty;

            // A missing or empty setting falls back to the argument. For the port, an
            // externalServerPort setting of "9000" overrides a serverPort argument of 8000, while
            // an empty setting keeps 8000.
            _serverIp = string.IsNullOrEmpty(configServerIp) ? serverIp : configServerIp;
            // Convert.ToInt32 throws FormatException for a non-numeric setting such as "abc".
            // Nothing here catches it, so the constructor itself fails.
            _serverPort = string.IsNullOrEmpty(configServerPort) ? serverPort : Convert.ToInt32(configServerPort);
        }

        /// <summary>
        /// Returns true once the port lookup, the subscription and the alarm server setup all
        /// succeed, and false at the first failing step or on any exception; Connected mirrors the
        /// result. Event reception is not part of the result, because it starts afterward on its
        /// own task.
        /// </summary>
        public override bool ConnectEthernet()
        {
            try
            {
                // Limpar qualquer conexão anterior
                if (Connected)
                {
                    // Disconnecting first sets Connected to false, which ends a running event loop
                    // at its next check, and disposes both clients before new ones are made. The
                    // 2-second wait gives that loop time to leave.
                    LogMessage("Já conectado, desconectando primeiro...");
                    Disconnect();
                    Task.Delay(2000).Wait();
                }

                // Inicializa cliente HTTP com autenticação
                var handler = new HttpClientHandler
                {
                    Credentials = new NetworkCredential(_communicationLogin, _communicationPassword)
                };

                // Requests on this client carry the login only through the handler's credentials,
                // which answer an authentication challenge from the camera. No Basic header is set
                // on this client, unlike the later ones.
                _httpClient = new HttpClient(handler);
                _httpClient.BaseAddress = new Uri($"http://{_ip}:{_port}");

                LogMessage($"Tentando conectar à câmara Safire em {_ip}:{_port}");
                // The password is logged as one asterisk per character, so a six-character
                // password shows as six asterisks. A null password makes Length throw, and the
                // catch below turns that into a false result.
                LogMessage($"Credenciais: {_communicationLogin} / {new string('*', _communicationPassword.Length)}");

                // Tenta obter configuração de porta
                var response = _httpClient.GetAsync("/GetPortConfig").Result;

                // Any non-2xx status, such as 401 for wrong credentials, stops the connect before
                // any subscription is attempted.
                if (!response.IsSuccessStatusCode)
                {
                    LogMessage($"Falha ao obter configuração de porta. Status: {response.StatusCode}");
                    LogMessage("Verifique se a câmara está ligada e se as credenciais estão corretas.");
                    Connected = false;
                    return false;
                }

                // Blocking on .Result keeps ConnectEthernet synchronous; a transport failure
                // reaches the catch below wrapped in an AggregateException.
                var portConfigXml = response.Content.ReadAsStringAsync().Result;
                LogMessage($"GetPortConfig respondeu com sucesso: {response.StatusCode}");

                // Extrai a porta longPolling do XML de resposta
                if (portConfigXml.Contains("<longPollingPort"))
                {
                    // The Contains check skips parsing when the tag is absent. ExtractXmlTagValue
                    // then looks for the tag only inside the camera's XML namespace; a tag with no
                    // namespace gives null, which TryParse rejects.
                    string portStr = ExtractXmlTagValue(portConfigXml, "longPollingPort");
                    // If the value does not parse, the previous _longPollingPort stays in effect,
                    // nothing is logged, and the 2-second pause is skipped.
                    if (int.TryParse(portStr, out int parsedPort))
                    {
                        // This has to happen before SetSubscribe, which builds the long-polling
                        // client from _longPollingPort. A reply of 8081, for example, makes
                        // SetSubscribe post to port 8081 rather than the default 8080.
                        _longPollingPort = parsedPort;
                        LogMessage($"Porta longPolling confirmada: {_longPollingPort}");

                        // Adicionar delay após obter configuração de porta
                        System.Threading.Thread.Sleep(2000);
                    }
                }
                else
                {
                    // Only the tag's absence is logged; a tag that is present but does not parse
                    // falls through silently above.
                    LogMessage("AVISO: Resposta não contém informação da porta longPolling");
                    LogMessage($"Usando porta padrão: {_longPollingPort}");
                }

                // Configura subscrição para eventos de contagem
                if (!SetSubscribe())
                {
                    LogMessage("Falha ao configurar subscrição");
                    Connected = false;
                    return false;
                }

                // Configura o AlarmServer delas para apontar para nossa aplicação
                if (!SetAlarmServerConfig())
                {
                    // Reaching this point means the subscription already succeeded, yet returning
                    // false here leaves _longPollingClient in place until Disconnect runs.
                    LogMessage("Falha ao configurar alarm server");
                    Connected = false;
                    return false;
                }

                // Como configuramos em realtime, nos leituras contínuas já estão habilitadas
                // não é necessário chamar SetRealtimeData separadamente
                LogMessage("REALTIME_SUBSCRIBE ativo - iniciando GetPullMessages para obter eventos");

                // Connected must be true before the loop starts, because StartGetPullMessages runs
                // only while it stays true and would otherwise exit at once.
                Connected = true;
                LogMessage("Conexão estabelecida com sucesso.");

                // Iniciar GetPullMessages para receber eventos de contagem
                Task.Run(() => StartGetPullMessages());

                // The task started just above is not awaited, so true means setup finished, not
                // that any event has arrived. Loop failures show up only in the log and in
                // automatic reconnects.
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions from the blocking .Result calls arrive wrapped in AggregateException,
                // so the logged message may be the generic wrapper text rather than the network
                // error.
                LogMessage($"Erro ao conectar: {ex.Message}");
                LogMessage($"StackTrace: {ex.StackTrace}");
                Connected = false;
                return false;
            }
        }

        // Método para configurar subscrição de eventos na câmara Safire
        private bool SetSubscribe()
        {
            // Sends one SetSubscribe request on a fresh long-polling client and returns true for
            // any 2xx reply, recording serverAddress from the reply when present. It returns false
            // on a timeout, on a non-2xx status or on any exception, including a reply that
            // contains the serverAddress tag but is not valid XML.
            try
            {
                // Cliente específico para long polling com timeout mais longo
                var handler = new HttpClientHandler()
                {
                    Credentials = new NetworkCredential(_communicationLogin, _communicationPassword)
                };

                // The client points at _longPollingPort, so ConnectEthernet must have read the
                // port configuration first. The field is overwritten on every call.
                _longPollingClient = new HttpClient(handler);
                _longPollingClient.BaseAddress = new Uri($"http://{_ip}:{_longPollingPort}");
                // This 60-second client timeout matches the Wait limit below, so either one can
                // end a slow request.
                _longPollingClient.Timeout = TimeSpan.FromSeconds(60);

                LogMessage($"Tentando SetSubscribe para PASSLINECOUNT na porta {_longPollingPort}...");
                LogMessage("Usando REALTIME_SUBSCRIBE conforme fluxograma 1.2.2 do manual");

                // XML para subscrição do PASSLINECOUNT em modo REALTIME conforme manual
                string requestXml = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<config version=""1.0"" xmlns=""http://www.ipc.com/ver10"">
    <types>
        <smartType>
            <enum>PASSLINECOUNT</enum>
        </smartType>
        <subscribeRelation>
            <enum>FEATURE_RESULT</enum>
        </subscribeRelation>
        <subscribeTypes>
            <enum>REALTIME_SUBSCRIBE</enum>
        </subscribeTypes>
    </types>
    <initTermTime type=""uint32"">0</initTermTime>
    <subscribeFlag type=""subscribeTypes"">REALTIME_SUBSCRIBE</subscribeFlag>
    <subscribeList type=""list"" count=""1"">
        <item>
            <smartType type=""openAlramObj"">PASSLINECOUNT</smartType>
            <subscribeRelation type=""subscribeRelation"">FEATURE_RESULT</subscribeRelation>
            <channelIDs type=""string"">1,2,3</channelIDs>
        </item>
    </subscribeList>
</config>";

                // The body subscribes in real-time mode to PASSLINECOUNT feature results for
                // channel IDs 1, 2 and 3. A camera channel outside that list is not part of the
                // subscription.
                var content = new StringContent(requestXml, Encoding.UTF8);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/xml");

                // Limpa os headers anteriores e configura novos
                _longPollingClient.DefaultRequestHeaders.Clear();
                // The Basic header goes out with the first request, and the handler credentials
                // remain in case the camera challenges anyway. ASCII encoding turns any non-ASCII
                // character in the login or password into '?'.
                string authString = Convert.ToBase64String(
                    Encoding.ASCII.GetBytes($"{_communicationLogin}:{_communicationPassword}"));
                _longPollingClient.DefaultRequestHeaders.Add("Authorization", "Basic " + authString);
                _longPollingClient.DefaultRequestHeaders.Add("User-Agent", "SafireConnector");
                _longPollingClient.DefaultRequestHeaders.Add("Accept", "*/*");

                LogMessage($"Enviando SetSubscribe para http://{_ip}:{_longPollingPort}/SetSubscribe");
                LogMessage($"XML request:\n{requestXml}");

                // Wait on a faulted task throws AggregateException, which the catch below reports
                // as a false result. A task still running after 60 seconds is caught by the
                // completion check that follows and also returns false.
                var task = _longPollingClient.PostAsync("/SetSubscribe", content);
                task.Wait(1000 * 60); // timeout de 60 segundos

                if (!task.IsCompleted)
                {
                    LogMessage("Timeout ao enviar SetSubscribe");
                    return false;
                }

                // Result does not block here because the task is already known to have completed.
                var response = task.Result;
                LogMessage($"Status Code recebido: {response.StatusCode} ({(int)response.StatusCode})");

                // The body is read and logged whether or not the status is a success, so the
                // camera's error text appears in the log.
                string responseContent = response.Content.ReadAsStringAsync().Result;
                LogMessage($"Resposta completa: {responseContent}");

                // Qualquer resposta 2xx indica que o request foi bem sucedido
                if (!response.IsSuccessStatusCode)
                {
                    LogMessage($"ERRO: Status {response.StatusCode} indica falha no request");
                    return false;
                }

                LogMessage("SetSubscribe configurado com sucesso!");

                // Extrai serverAddress do XML de resposta
                if (responseContent.Contains("<serverAddress"))
                {
                    // If the tag sits in another namespace the result is null, and a null or empty
                    // value leaves _subscriptionUrl unchanged. StartGetPullMessages then uses its
                    // default URL on a first connect, or reuses the old URL on a reconnect.
                    string serverAddress = ExtractXmlTagValue(responseContent, "serverAddress");
                    LogMessage($"ServerAddress recebido: {serverAddress}");

                    if (!string.IsNullOrEmpty(serverAddress))
                    {
                        _subscriptionUrl = serverAddress;
                        LogMessage($"URL de subscrição: {_subscriptionUrl}");

                        LogMessage("Aguardando GetPullMessages para receber eventos");
                    }
                }

                // A successful subscription without a serverAddress still returns true; only the
                // source of the URL differs.
                return true;
            }
            catch (Exception ex)
            {
                LogMessage($"Erro ao configurar subscrição na porta {_longPollingPort}: {ex.Message}");
                LogMessage($"StackTrace: {ex.StackTrace}");
                return false;
            }
        }

        /// <summary>
        /// Stops the event loop by clearing Connected, then disposes both long-lived clients. It
        /// returns true even when a dispose fails, because each dispose error is caught and only
        /// logged.
        /// </summary>
        public override bool Disconnect()
        {
            try
            {
                LogMessage("Desconectando da câmara Safire...");

                // Cleared first so the loop in StartGetPullMessages exits at its next check and
                // does not start an automatic reconnect, which requires Connected to be true. The
                // loop checks only between requests, so a request already waiting may run until
                // its 30-second timeout after this method returns.
                Connected = false;

                // Aguarda um pouco para tasks em execução serem encerradas
                Task.Delay(1000).Wait();

                // Setting the field to null after disposing lets a repeated Disconnect call skip
                // this block.
                if (_httpClient != null)
                {
                    try
                    {
                        _httpClient.Dispose();
                        _httpClient = null;
                        LogMessage("Cliente HTTP principal liberado.");
                    }
                    catch (Exception ex)
                    {
                        LogMessage($"Erro ao liberar cliente HTTP principal: {ex.Message}");
                    }
                }

                if (_longPollingClient != null)
                {
                    try
                    {
                        _longPollingClient.Dispose();
                        _longPollingClient = null;
                        LogMessage("Cliente HTTP de longPolling liberado.");
                    }
                    catch (Exception ex)
                    {
                        LogMessage($"Erro ao liberar cliente HTTP de longPolling: {ex.Message}");
                    }
                }

                LogMessage("Desconexão concluída com sucesso.");
                return true;
            }
            catch (Exception ex)
            {
                LogMessage($"Erro ao desconectar: {ex.Message}");
                LogMessage($"StackTrace: {ex.StackTrace}");
                return false;
            }
        }

        // Método auxiliar para extrair valor de tag XML
        private string ExtractXmlTagValue(string xml, string tag)
        {
            // Returns the text of the first element with the given local name anywhere in the
            // document, searching only the camera's XML namespace, or null if there is none. For a
            // namespaced reply holding <longPollingPort>8081</longPollingPort>, the tag
            // "longPollingPort" yields "8081". Malformed XML makes LoadXml throw to the caller.
            XmlDocument doc = new XmlDocument();
            // With no resolver, external resources referenced by a device reply are not resolved
            // while it loads.
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            XmlNamespaceManager nsManager = new XmlNamespaceManager(doc.NameTable);
            // The prefix is needed because XPath applies no default namespace; without it, //tag
            // would never match the namespaced elements.
            nsManager.AddNamespace("ns", "http://www.ipc.com/ver10");

            XmlNode node = doc.SelectSingleNode($"//ns:{tag}", nsManager);
            return node != null ? node.InnerText : null;
        }

        /// <summary>
        /// Reports success without contacting the camera, whatever idDevices holds.
        /// </summary>
        public override bool Restart(string idDevices)
        {
            return true;
        }

        /// <summary>
        /// Delegates with this device's own id, so it also returns true.
        /// </summary>
        public override bool Restart()
        {
            return Restart(_idDevice);
        }

        /// <summary>
        /// Returns true without any request, so a caller sees a successful unlock although nothing
        /// is sent to the camera.
        /// </summary>
        public override bool UnlockDoor(string idDevices, int delay, int doorNumber, bool manualClosing)
        {
            // Não implementado para o Safire
            return true;
        }

        /// <summary>
        /// Like most unsupported operations below, this throws and at once catches an exception, so
        /// control always reaches the reporting after the catch. That code sets _lastError, fills
        /// _lastErrorString from the base class, and calls base.ErrorConnectingDevice with this
        /// device's id, name and IP and the current time, then returns a fixed value. Here the code
        /// is ERROR_SDK and the result is an empty string.
        /// </summary>
        public override string ReadFingerPrint()
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_SDK;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return string.Empty;
        }

        /// <summary>
        /// Reports ERROR_SDK the same way, and the caller receives a new DataTable with no columns
        /// rather than null.
        /// </summary>
        public override DataTable ReadFingerPrintZKUSBv10()
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_SDK;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return new System.Data.DataTable();
        }

        /// <summary>
        /// Reports ERROR_SDK and returns false, so the relay counts as not switched.
        /// </summary>
        public override bool SwitchRelay(string idDevice, int doorNumber, bool activate)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_SDK;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return false;
        }

        /// <summary>
        /// Always fails with ERROR_NOT_LICENSED and an error report, so any caller that needs the
        /// SDK started sees this device as unlicensed.
        /// </summary>
        public override bool InitSDK()
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return false;
        }

        /// <summary>
        /// The only method here that uses E_NOT_SUPPORTED. It sends the error report yet returns
        /// true, so a caller that checks only the result treats the periods as set.
        /// </summary>
        public override bool SetAccessPeriodOfTime(DateTime startTime1, DateTime stopTime1, DateTime startTime2, DateTime stopTime2, DateTime startTime3, DateTime stopTime3)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.E_NOT_SUPPORTED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return true;
        }

        /// <summary>
        /// The typed catch does the reporting itself and returns false; the effect is the same as
        /// the untyped pattern above.
        /// </summary>
        public override bool RemoveIDFromHashTable(string key)
        {
            try
            {
                throw new Exception();
            }
            catch (Exception)
            {
                _lastError = LastError.ERROR_NOT_LICENSED;
                _lastErrorString = GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// FirmwareVersion and ProductCode both answer with an empty string and send no request.
        /// </summary>
        public override string FirmwareVersion()
        {
            return string.Empty;
        }

        public override string ProductCode()
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns true without sending a time, whatever timeZoneGMT is.
        /// </summary>
        public override bool SetDeviceTime(int timeZoneGMT)
        {
            return true;
        }

        /// <summary>
        /// Starting and stopping real-time reads both do nothing and return true; event reception
        /// is started by ConnectEthernet and ended by Disconnect instead.
        /// </summary>
        public override bool StartRealTimeReads()
        {
            return true;
        }

        public override bool StopRealTimeReads()
        {
            return true;
        }

        /// <summary>
        /// A serial connection is reported as ERROR_NOT_LICENSED with false, so only
        /// ConnectEthernet can bring this device online.
        /// </summary>
        public override bool ConnectCOM()
        {
            try
            {
                throw new Exception();
            }
            catch (Exception)
            {
                _lastError = LastError.ERROR_NOT_LICENSED;
                _lastErrorString = GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Reports ERROR_NOT_LICENSED and returns false; it does not touch the event loop or
        /// Connected.
        /// </summary>
        public override bool CancelOperation()
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return false;
        }

        /// <summary>
        /// Reports ERROR_NOT_LICENSED and returns false.
        /// </summary>
        public override bool StartIdentifyMode()
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return false;
        }

        /// <summary>
        /// Enrollment is refused the same way, with false.
        /// </summary>
        public override bool StartEnroll(int userId, int fingerID)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return false;
        }

        /// <summary>
        /// This overload and the next one report ERROR_NOT_LICENSED and return false; only the
        /// seven-parameter overload further down uses ERROR_SDK.
        /// </summary>
        public override bool SetEnrollData(int dwEnrollNumber, int dwBackupNumber, int dwMachinePrivilege, string dwEnrollData, int dwPassword)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return false;
        }

        public override bool SetEnrollData(int dwEnrollNumber, int dwBackupNumber, int dwMachinePrivilege, string dwEnrollData, int dwPassword, byte[] templateBytes)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return false;
        }

        /// <summary>
        /// Face upload reports ERROR_NOT_LICENSED and returns false.
        /// </summary>
        public override bool SetFace(int machineNumber, int dwEnrollNumber, int faceIndex, string strFaceData, int length)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return false;
        }

        /// <summary>
        /// Sends the error report but returns true, so user writes look successful to callers that
        /// ignore the report; the overload below behaves the same.
        /// </summary>
        public override bool SetUserInfo(int dwEnrollNumber, string name, string password, int privilege, bool enabled, string RFIDCardnumber, string startTime, string endTime)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return true;
        }

        public override bool SetUserInfo(int dwEnrollNumber, string name, string password, int privilege, bool enabled, string RFIDCardnumber, bool hasAccess, string group, string startTime, string endTime)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return true;
        }

        /// <summary>
        /// Returns null after the error, so callers must check for null before reading rows.
        /// </summary>
        public override DataTable GetUserInfo(int dwEnrollNumber)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return null;
        }

        /// <summary>
        /// The parameterless overload also returns null after the error.
        /// </summary>
        public override DataTable GetAllUserInfo()
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return null;
        }

        /// <summary>
        /// Unlike the overload above, this one returns the table built by the shared AccessUtils
        /// helper instead of null; no data is read from the camera.
        /// </summary>
        public override DataTable GetAllUserInfo(bool getFingerPrints, bool getFaces, bool getPalm)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return AccessUtils.AccessUtils.GenerateUserInformationTable();
        }

        /// <summary>
        /// Returns -1 as the failure value after the error report.
        /// </summary>
        public override int GetDeviceInfo(int dwInfo)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return -1;
        }

        /// <summary>
        /// Reports ERROR_NOT_LICENSED and returns false without producing any sound.
        /// </summary>
        public override bool Beep(int delayMS)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return false;
        }

        /// <summary>
        /// Returns true straight from the try block, so no error is recorded or reported; ClearLCD
        /// and WriteToLCD below behave the same.
        /// </summary>
        public override bool PlaySound(int index)
        {
            try
            {
                return true;
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return false;
        }

        public override bool ClearLCD()
        {
            try
            {
                return true;
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return false;
        }

        public override bool WriteToLCD(int row, int col, string text)
        {
            try
            {
                return true;
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return false;
        }

        /// <summary>
        /// Returns -1 after the error, matching GetDeviceInfo.
        /// </summary>
        public override int GetDeviceStatus(int dwInfo)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return -1;
        }

        /// <summary>
        /// Log download is unsupported and returns null after the error report, whatever the period
        /// arguments are. GetNewRecords calls this as well.
        /// </summary>
        public override DataTable GetGeneralLogData(bool byPeriod, DateTime startDate, DateTime endDate)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return null;
        }

        /// <summary>
        /// Deletion reports success with no request and no error report.
        /// </summary>
        public override bool DeleteEnrollData(int dwEnrollnumber, int dwBackupNumber)
        {
            return true;
        }

        /// <summary>
        /// Returns null after ERROR_NOT_LICENSED.
        /// </summary>
        public override DataTable GetEnrollDataStr(int dwEnrollNumber, int dwEMachineNumber, int dwBackupNumber)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return null;
        }

        /// <summary>
        /// Reports ERROR_NOT_LICENSED and returns false; ClearLog and ClearAllData below do the
        /// same.
        /// </summary>
        public override bool ClearAdministrators()
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return false;
        }

        public override bool ClearLog(bool byPeriod, DateTime startDate, DateTime endDate)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return false;
        }

        public override bool ClearAllData()
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return false;
        }

        /// <summary>
        /// Returns true without changing the camera or Connected.
        /// </summary>
        public override bool EnableDevice(bool enable)
        {
            return true;
        }

        /// <summary>
        /// There is no return value, so _lastError and the error report are the only signs of
        /// failure.
        /// </summary>
        public override void SetCardNumber(int index, uint cardNumber)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
        }

        /// <summary>
        /// Reports ERROR_NOT_LICENSED and returns false, as does ReleaseMovimentsOnBuffer below.
        /// </summary>
        public override bool RefreshData()
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return false;
        }

        public override bool ReleaseMovimentsOnBuffer()
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return false;
        }

        /// <summary>
        /// The time-zone, user and group assignments from here through SetTZInfo all send the error
        /// report but return true.
        /// </summary>
        public override bool SetUserTZ(int enrollNumber, ArrayList timeZoneIds)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return true;
        }

        public override bool EnableUser(int enrollNumber, bool enable)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return true;
        }

        public override bool SetUserGroup(int enrollNumber, string idGroup, int userGroup)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return true;
        }

        public override bool SetGroupTZ(int groupId, ArrayList timeZoneIds)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return true;
        }

        public override bool SetTZInfo(int timeZoneNumber, Hashtable weekTimeZone)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return true;
        }

        /// <summary>
        /// Both array-based overloads of SetCompleteUserInfo report the error and return true; the
        /// DataTable overload below returns true with no error at all.
        /// </summary>
        public override bool SetCompleteUserInfo(int enrollNumber, string name, int password, bool enabled, int privilege, uint RFIDCardnumber, int numberOfFingers, byte[] templates, int rfidCustomID, byte[] faceTemplates)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return true;
        }

        public override bool SetCompleteUserInfo(int enrollNumber, string name, int password, bool enabled, int privilege, uint RFIDCardnumber, int numberOfFingers, byte[] templates, int rfidCustomID, int scheduleGroup, byte[] faceTemplates)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return true;
        }

        public override bool SetCompleteUserInfo(int enrollNumber, string name, int password, bool enabled, int privilege, string RFIDCardnumber, int numberOfFingers, byte[] templates, int cardCustomID, int scheduleGroup, DataTable dtFaces)
        {
            return true;
        }

        /// <summary>
        /// Sends the error report twice: once here and again inside GetGeneralLogData, which sets
        /// the same code and returns null, so the result is always null.
        /// </summary>
        public override DataTable GetNewRecords()
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return GetGeneralLogData(false, DateTime.Now, DateTime.Now);
        }

        /// <summary>
        /// This overload also returns true with no request.
        /// </summary>
        public override bool UnlockDoor(int delay, int doorNumber)
        {
            return true;
        }

        /// <summary>
        /// Card reading reports ERROR_NOT_LICENSED and returns false.
        /// </summary>
        public override bool ReadCard()
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_NOT_LICENSED;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return false;
        }

        /// <summary>
        /// Reports the error from the typed catch and returns true, so the time zone appears
        /// stored.
        /// </summary>
        public override bool SetTimeZone(string idTimeZone, int Sun1, int Sun2, int Sun3, int Mon1, int Mon2, int Mon3, int Tue1, int Tue2, int Tue3, int Wed1, int Wed2, int Wed3, int Thu1, int Thu2, int Thu3, int Fri1, int Fri2, int Fri3, int Sat1, int Sat2, int Sat3, int Hol1Time1, int Hol1Time2, int Hol1Time3, int Hol2Time1, int Hol2Time2, int Hol2Time3, int Hol3Time1, int Hol3Time2, int Hol3Time3)
        {
            try
            {
                throw new Exception();
            }
            catch (Exception)
            {
                _lastError = LastError.ERROR_NOT_LICENSED;
                _lastErrorString = GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return true;
            }
        }

        /// <summary>
        /// Behaves like SetTimeZone: an error report, then true.
        /// </summary>
        public override bool SetUserAuthorize(string idEmployee, string idTimeZone, int AuthorizeDoorId)
        {
            try
            {
                throw new Exception();
            }
            catch (Exception)
            {
                _lastError = LastError.ERROR_NOT_LICENSED;
                _lastErrorString = GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

                return true;
            }
        }

        /// <summary>
        /// Differs from the other SetEnrollData overloads only in its code, ERROR_SDK, before
        /// returning false.
        /// </summary>
        public override bool SetEnrollData(int dwEnrollNumber, int dwBackupNumber, int dwMachinePrivilege, string dwEnrollData, int dwPassword, byte[] templateBytes, int versionFingerPrint)
        {
            try
            {
                throw new Exception();
            }
            catch { /* Ignore */ }

            _lastError = LastError.ERROR_SDK;
            _lastErrorString = GetStringFromLastError();
            base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));

            return false;
        }

        /// <summary>
        /// Returns true without a request and without reading Connected; loss of the camera is
        /// noticed only by the event loop's retry counter.
        /// </summary>
        public override bool CheckConnection()
        {
            return true;
        }

        /// <summary>
        /// Returns an empty string, not null, after the error report.
        /// </summary>
        public override string ReadTag()
        {
            try
            {
                throw new Exception();
            }
            catch (Exception)
            {
                _lastError = LastError.ERROR_NOT_LICENSED;
                _lastErrorString = GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return "";
            }
        }

        /// <summary>
        /// Returns false after the error report.
        /// </summary>
        public override bool WriteTag(string tagNumber)
        {
            try
            {
                throw new Exception();
            }
            catch (Exception)
            {
                _lastError = LastError.ERROR_NOT_LICENSED;
                _lastErrorString = GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return false;
            }
        }

        /// <summary>
        /// Returns null instead of template bytes after the error report.
        /// </summary>
        public override byte[] StartEnrollWithReturn(int userId, int fingerID)
        {
            try
            {
                throw new Exception();
            }
            catch (Exception)
            {
                _lastError = LastError.ERROR_NOT_LICENSED;
                _lastErrorString = GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return null;
            }
        }

        /// <summary>
        /// Returns an empty string after the error report.
        /// </summary>
        public override string ReadCardWithReturn()
        {
            try
            {
                throw new Exception();
            }
            catch (Exception)
            {
                _lastError = LastError.ERROR_NOT_LICENSED;
                _lastErrorString = GetStringFromLastError();
                base.ErrorConnectingDevice(this, new DeviceConnErrorEventArgs(_idDevice, _name, _ip, DateTime.Now, _lastErrorString));
                return "";
            }
        }

        /// <summary>
        /// System information and configuration reads both return empty strings with no request.
        /// </summary>
        public override string ReadSystemInfo()
        {
            return "";
        }

        public override string ReadConfig()
        {
            return "";
        }

        /// <summary>
        /// Network settings are not sent, and true is returned for any arguments.
        /// </summary>
        public override bool SetConfigurations(bool dhcp, bool useServer, bool syncTime, string ipAddress, string gateway, string subnetMask, string serverIP, string port)
        {
            return true;
        }

        /// <summary>
        /// The multi-card, palm and data-exchange operations from here through SendInbioInformation
        /// report success with no request and no error report.
        /// </summary>
        public override bool setInbioMultiCard(string index, string doorId, string group1, string group2, string group3, string group4, string group5)
        {
            return true;
        }

        public override bool deleteInbioMultiCard(string index, string group)
        {
            return true;
        }

        public override bool SetPalm(int machineNumber, int dwEnrollNumber, int index, string template)
        {
            return true;
        }

        /// <summary>
        /// strResult is set to an empty string because an out parameter must be assigned before
        /// returning.
        /// </summary>
        public override bool InbioData(int type, string tableName, string data, string filter, string options, out string strResult)
        {
            strResult = "";
            return true;
        }

        public override bool SendInbioInformation()
        {
            return true;
        }

        /// <summary>
        /// No image is captured, and the returned path is an empty string.
        /// </summary>
        public override string ScreenShot(string path)
        {
            return "";
        }

        /// <summary>
        /// The three LED panel methods return true without sending anything.
        /// </summary>
        public override bool SendTextLedPanel(int window, string text, string color, int font)
        {
            return true;
        }

        public override bool SendStaticTextLedPanel(int window, string text, string color, int font, int width, int height)
        {
            return true;
        }

        public override bool SendPictureLedPanel(int window, int width, int height, string picture)
        {
            return true;
        }

        /// <summary>
        /// The door, authentication, system and RS485 configuration methods here all return true
        /// with no request; the slave search below returns an empty string.
        /// </summary>
        public override bool SupremaRemoveDoor()
        {
            return true;
        }

        public override bool SupremaAddDoor(string doorName, int timeout, int relay, int doorPort, int doorSwitchType, string supremaSecureIO, bool supremaDoorRelayFromSecureIO, bool supremaExitButtonFromSecureIO, int supremaSensorRelay, int supremaSensorSwitchType, bool supremaSensorFromSecureIO)
        {
            return true;
        }

        public override bool SupremaAuthConfig(string authMode, bool useServerMatching, bool useFullAccess, int authTimeout)
        {
            return true;
        }

        public override bool SupremSystemConfig(int timezone, bool syncTime, bool useInterphone, bool keyEncrypted, bool useJobCode, bool useAlphanumericID, int cameraFrequency, bool secureTamper)
        {
            return true;
        }

        /// <summary>
        /// Returns true with no request to the camera.
        /// </summary>
        public override bool ClearCountPeople()
        {
            return true;
        }

        public override string SupremaFindSlave()
        {
            return string.Empty;
        }

        public override bool SupremaSetRS485(int mode)
        {
            return true;
        }

        // Método para GetPullMessages (long polling) para receber eventos de contagem
        private async Task StartGetPullMessages()
        {
            // Runs on its own task after ConnectEthernet succeeds and keeps requesting events
            // while Connected is true. Each round first sends a GET to _subscriptionUrl; on a
            // non-2xx status it POSTs a pull request to the subscription host's /GetPullMessages,
            // then to the subscription URL plus /GetPullMessages. Bodies longer than ten
            // characters go to ProcessCountingData. After six consecutive failed rounds, or a
            // failure before the loop starts, it schedules Disconnect and ConnectEthernet on
            // another task and returns.
            int retryCount = 0;
            // retryCount counts consecutive rounds in which all three requests failed or an
            // exception was thrown, and any successful request resets it to 0. reconnectRequested
            // ends the loop and selects the reconnect path.
            bool reconnectRequested = false;

            try
            {
                LogMessage("Iniciando GetPullMessages para REALTIME_SUBSCRIBE...");

                // Se ainda não temos serverAddress, usar endpoint padrão
                if (string.IsNullOrEmpty(_subscriptionUrl))
                {
                    LogMessage("URL de subscrição não disponível. Usando endpoint padrão.");
                    // The default uses the long-polling port, not the main port, so with the
                    // default port 8080 the loop sends its GETs to port 8080 on the camera's IP.
                    _subscriptionUrl = $"http://{_ip}:{_longPollingPort}/IPC/event/subsription";
                }
                else
                {
                    LogMessage($"Usando URL de subscrição: {_subscriptionUrl}");
                }

                // Testar se podemos ao menos pingar o dispositivo
                try
                {
                    // A plain GET on the main port with a 5-second timeout and no credentials. The
                    // status is only logged, and a failure does not stop the loop from starting.
                    using (var pingClient = new HttpClient())
                    {
                        pingClient.Timeout = TimeSpan.FromSeconds(5);
                        var pingResponse = await pingClient.GetAsync($"http://{_ip}:{_port}");
                        LogMessage($"Ping para câmara: {pingResponse.StatusCode}");
                    }
                }
                catch (Exception ex)
                {
                    LogMessage($"Erro ao verificar acessibilidade da câmara: {ex.Message}");
                    LogMessage("A câmara pode não estar acessível na rede.");
                }

                // Tentar a abordagem direta usando a URL exata da câmara
                try
                {
                    // Usar diretamente a URL absoluta da subscrição
                    Uri subscriptionUri = new Uri(_subscriptionUrl);
                    // new Uri throws UriFormatException for a relative or malformed serverAddress;
                    // that exception lands in the catch for this block and requests a reconnect.
                    // baseUrl keeps only the scheme, host and port, so a subscription URL with a
                    // long path on port 8080 gives a base of just that host and port 8080.
                    string baseUrl = $"{subscriptionUri.Scheme}://{subscriptionUri.Host}:{subscriptionUri.Port}";

                    // Loop de long polling para receber eventos
                    while (Connected && !reconnectRequested)
                    {
                        // Nothing at the top of the loop waits, so after a successful GET the next
                        // request goes out at once; pacing depends on how long the camera holds
                        // each request open.
                        try
                        {
                            // Usar o handler com autenticação para todas as requisições
                            var handler = new HttpClientHandler
                            {
                                Credentials = new NetworkCredential(_communicationLogin, _communicationPassword),
                                PreAuthenticate = true
                            };

                            // A new handler and client are made for each round and disposed at its
                            // end, so neither _httpClient nor _longPollingClient is used here and
                            // Disconnect has no client of this loop to dispose.
                            using (var client = new HttpClient(handler))
                            {
                                // Configurar timeout longo para long polling
                                client.Timeout = TimeSpan.FromSeconds(30);

                                // Configurar headers necessários
                                client.DefaultRequestHeaders.Clear(); // Limpar headers existentes
                                // The explicit Basic header goes on every request of this client,
                                // next to PreAuthenticate; as in SetSubscribe, non-ASCII
                                // characters become '?'.
                                string authString = Convert.ToBase64String(
                                    Encoding.ASCII.GetBytes($"{_communicationLogin}:{_communicationPassword}"));
                                client.DefaultRequestHeaders.Add("Authorization", "Basic " + authString);

                                // Tentar GET direto na URL de subscrição (como no fluxograma 1.2.2)
                                LogMessage($"Tentando GET direto na URL de subscrição: {_subscriptionUrl}");
                                // A request that runs past the 30-second timeout throws
                                // TaskCanceledException, which the catch below counts as a failed
                                // round.
                                var response = await client.GetAsync(_subscriptionUrl);

                                // A successful GET skips both POST fallbacks.
                                if (response.IsSuccessStatusCode)
                                {
                                    string responseContent = await response.Content.ReadAsStringAsync();
                                    LogMessage($"Resposta do GetPullMessages: {responseContent}");

                                    // Processar dados de contagem se houver
                                    if (!string.IsNullOrEmpty(responseContent) && responseContent.Length > 10)
                                    {
                                        // Only bodies longer than ten characters are parsed; an
                                        // empty or very short body is logged and otherwise
                                        // ignored, but the round still counts as a success.
                                        LogMessage("Dados recebidos, processando...");
                                        ProcessCountingData(responseContent);
                                    }

                                    // Resetar contador de tentativas em caso de sucesso
                                    retryCount = 0;
                                }
                                else
                                {
                                    // A failed GET does not add to retryCount by itself; only the
                                    // third request failing, or an exception, adds one.
                                    LogMessage($"Erro HTTP: {response.StatusCode}");

                                    // Se GET falhar, conforme fluxograma 1.2.2 seção 2
                                    // "GetPullMessages consegue agora receber msg de eventos" (POST)
                                    LogMessage("Tentando POST para /GetPullMessages");

                                    // The same body is used for both POST fallbacks, each in its
                                    // own StringContent, because each content object is disposed
                                    // with its using block.
                                    string xmlRequest = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<config version=""1.0"" xmlns=""http://www.ipc.com/ver10"">
    <timeout type=""uint32"">20</timeout>
    <messageLimit type=""uint32"">10</messageLimit>
</config>";

                                    using (var content = new StringContent(xmlRequest, Encoding.UTF8, "application/xml"))
                                    {
                                        // Posts to the root path of the subscription host,
                                        // dropping whatever path the subscription URL has.
                                        var postResponse = await client.PostAsync(baseUrl + "/GetPullMessages", content);

                                        if (postResponse.IsSuccessStatusCode)
                                        {
                                            string postContent = await postResponse.Content.ReadAsStringAsync();
                                            LogMessage($"Resposta do POST GetPullMessages: {postContent}");

                                            // Processar dados de contagem se houver
                                            if (!string.IsNullOrEmpty(postContent) && postContent.Length > 10)
                                            {
                                                LogMessage("Dados recebidos, processando...");
                                                ProcessCountingData(postContent);
                                            }

                                            // Success here resets the counter even though the GET
                                            // failed.
                                            retryCount = 0;
                                        }
                                        else
                                        {
                                            LogMessage($"POST também falhou: {postResponse.StatusCode}");

                                            // Última tentativa com serverAddress + /GetPullMessages
                                            LogMessage("Tentando POST para URL de subscrição + /GetPullMessages");

                                            using (var content2 = new StringContent(xmlRequest, Encoding.UTF8, "application/xml"))
                                            {
                                                // Appends the path to the full subscription URL, so
                                                // the target is the subscription path followed by
                                                // /GetPullMessages, unlike the host-root request
                                                // above.
                                                var thirdResponse = await client.PostAsync(_subscriptionUrl + "/GetPullMessages", content2);

                                                if (thirdResponse.IsSuccessStatusCode)
                                                {
                                                    string thirdContent = await thirdResponse.Content.ReadAsStringAsync();
                                                    LogMessage($"Resposta da terceira tentativa: {thirdContent}");

                                                    // Processar dados de contagem se houver
                                                    if (!string.IsNullOrEmpty(thirdContent) && thirdContent.Length > 10)
                                                    {
                                                        LogMessage("Dados recebidos, processando...");
                                                        ProcessCountingData(thirdContent);
                                                    }

                                                    retryCount = 0;
                                                }
                                                else
                                                {
                                                    LogMessage($"Terceira tentativa também falhou: {thirdResponse.StatusCode}");
                                                    // Only this branch and the exception handler below
                                                    // raise the counter.
                                                    retryCount++;
                                                }
                                            }
                                        }
                                    }

                                    // Limites de tentativas, reconectar se falhar muitas vezes
                                    if (retryCount > 5)
                                    {
                                        // The test is greater than 5, so the sixth consecutive
                                        // failed round triggers it: counts 1 to 5 each wait 5
                                        // seconds and retry, and count 6 breaks out. The 5-second
                                        // wait that follows applies after every failed GET, even
                                        // when a fallback POST succeeded.
                                        LogMessage("Máximo de tentativas atingido (5), solicitando reconexão");
                                        reconnectRequested = true;
                                        break;
                                    }

                                    // Aguarda antes de tentar novamente
                                    await Task.Delay(5000);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Transport errors and client timeouts from any of the three requests
                            // land here and count as one failed round; ProcessCountingData catches
                            // its own errors.
                            LogMessage($"Erro ao acessar a câmara: {ex.Message}");
                            retryCount++;

                            if (retryCount > 5)
                            {
                                LogMessage("Máximo de tentativas atingido (5), solicitando reconexão");
                                reconnectRequested = true;
                                break;
                            }

                            await Task.Delay(5000); // Tempo maior para dar mais chances
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Reached when building the subscription URI fails; exceptions inside the loop
                    // are handled there.
                    LogMessage($"Erro na abordagem direta: {ex.Message}");
                    LogMessage($"StackTrace: {ex.StackTrace}");
                    reconnectRequested = true;
                }

                // Se solicitado, fazer reconexão automática
                if (reconnectRequested && Connected)
                {
                    // Runs only if Connected is still true, so a loop that ended because
                    // Disconnect cleared Connected does not reconnect. The new ConnectEthernet
                    // starts a fresh copy of this method, and the current one returns.
                    LogMessage("Iniciando processo de reconexão automática");
                    Task.Run(() =>
                    {
                        try
                        {
                            // Waits 5 seconds, calls Disconnect, pauses 2 seconds and then
                            // reconnects; the waits block because this lambda is synchronous.
                            Task.Delay(5000).Wait();
                            LogMessage("Reconectando ao dispositivo...");
                            Disconnect();
                            Task.Delay(2000).Wait();
                            ConnectEthernet();
                        }
                        catch (Exception ex)
                        {
                            LogMessage($"Erro ao tentar reconectar: {ex.Message}");
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                // Catches anything that escapes the inner handlers, and reconnects after a longer
                // 10-second pause if Connected is still true.
                LogMessage($"Erro fatal no GetPullMessages: {ex.Message}");
                LogMessage($"StackTrace: {ex.StackTrace}");

                // Tenta reiniciar o GetPullMessages depois de um erro
                if (Connected)
                {
                    LogMessage("Tentando reconectar após erro fatal...");
                    Task.Run(() =>
                    {
                        try
                        {
                            Task.Delay(10000).Wait();
                            Disconnect();
                            Task.Delay(2000).Wait();
                            ConnectEthernet();
                        }
                        catch (Exception ex2)
                        {
                            LogMessage($"Falha ao reconectar: {ex2.Message}");
                        }
                    });
                }
            }
        }

        // Processar dados do XML de resposta
        private void ProcessCountingData(string xmlData)
        {
            // Parses one event body and passes the counts of each PASSLINECOUNT item whose enter
            // and exit counts are integers to NotifyCountingEvent. Every failure is logged and
            // swallowed, so a bad body never reaches the loop's retry counter.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // As in ExtractXmlTagValue, external resources are not resolved; non-XML text
                // makes LoadXml throw to the outer catch.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(xmlData);

                // Extrair namespace manager para lidar com namespaces XML
                XmlNamespaceManager nsManager = new XmlNamespaceManager(xmlDoc.NameTable);
                nsManager.AddNamespace("ns", "http://www.ipc.com/ver10");

                // Encontrar os nós de alarme na resposta
                XmlNodeList alarmInfoList = xmlDoc.SelectNodes("//ns:alarmInfoList", nsManager);

                // The logged count is the number of alarmInfoList elements, not of events. A body
                // without any alarmInfoList is reported as holding no counting event even if it
                // contains items.
                if (alarmInfoList != null && alarmInfoList.Count > 0)
                {
                    LogMessage($"Encontrados {alarmInfoList.Count} eventos de alarme");

                    // Processar cada item de evento
                    XmlNodeList items = xmlDoc.SelectNodes("//ns:item", nsManager);

                    // Items are taken from the whole document, not only from inside alarmInfoList,
                    // and nested items match too, so any namespaced item anywhere is examined once
                    // the list exists.
                    if (items != null)
                    {
                        foreach (XmlNode item in items)
                        {
                            // Handling each item on its own keeps one bad item from stopping the
                            // rest.
                            try
                            {
                                // Verificar se é evento de contagem de pessoas
                                XmlNode smartTypeNode = item.SelectSingleNode(".//ns:smartType", nsManager);

                                // This is a substring test, so any smartType text containing
                                // PASSLINECOUNT qualifies; the .// search also finds a smartType
                                // nested deeper in the item.
                                if (smartTypeNode != null && smartTypeNode.InnerText.Contains("PASSLINECOUNT"))
                                {
                                    LogMessage("Evento de contagem de pessoas encontrado!");

                                    // Extrair dados relevantes
                                    string eventType = item.SelectSingleNode(".//ns:eventType", nsManager)?.InnerText;
                                    // Missing fields become null through ?.; only the two counts
                                    // are required later, and the id, type and time may stay null.
                                    string eventId = item.SelectSingleNode(".//ns:eventId", nsManager)?.InnerText;
                                    string enterCountStr = item.SelectSingleNode(".//ns:enterCount", nsManager)?.InnerText;
                                    string exitCountStr = item.SelectSingleNode(".//ns:exitCount", nsManager)?.InnerText;
                                    string dataTime = item.SelectSingleNode(".//ns:dataTime", nsManager)?.InnerText;

                                    LogMessage($"Evento ID: {eventId}, Tipo: {eventType}");
                                    LogMessage($"Contagem - Entradas: {enterCountStr}, Saídas: {exitCountStr}");
                                    LogMessage($"Data/Hora: {dataTime}");

                                    // Converter os valores para inteiros
                                    int enterCount = 0;
                                    int exitCount = 0;

                                    // The && short-circuits, so if enterCount fails to parse,
                                    // exitCount is never parsed. Both must succeed: "5" with "" is
                                    // rejected, while "5" with "3" notifies with 5 and 3.
                                    if (int.TryParse(enterCountStr, out enterCount) && int.TryParse(exitCountStr, out exitCount))
                                    {
                                        // Notificar o sistema sobre o evento
                                        NotifyCountingEvent(eventId, enterCount, exitCount, dataTime);
                                    }
                                    else
                                    {
                                        LogMessage("Valores de contagem inválidos");
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                LogMessage($"Erro ao processar item de contagem: {ex.Message}");
                            }
                        }
                    }
                }
                else
                {
                    LogMessage("Nenhum evento de contagem encontrado na resposta");
                }
            }
            catch (Exception ex)
            {
                // Reached for non-XML or malformed bodies, because LoadXml throws before any item
                // is read.
                LogMessage($"Erro ao processar dados de contagem: {ex.Message}");
            }
        }

        // Notifica o sistema sobre um evento de contagem
        private void NotifyCountingEvent(string eventId, int enters, int exits, string eventTime)
        {
            // Logs the event and builds a one-row DataTable holding the device id, event id,
            // counts and time, all local to this method. The time string is parsed with the
            // current culture's rules.
            try
            {
                LogMessage($"Notificando sistema - Evento: {eventId}, Entradas: {enters}, Saídas: {exits}");

                // Converter para DateTime
                DateTime eventDateTime = DateTime.Now;
                if (!string.IsNullOrEmpty(eventTime))
                {
                    // A null or empty time keeps DateTime.Now, but a non-empty string that fails
                    // to parse leaves eventDateTime at DateTime.MinValue, because TryParse resets
                    // its out value on failure.
                    DateTime.TryParse(eventTime, out eventDateTime);
                }

                // Criar DataTable para compatibilidade com o sistema existente
                DataTable dtCounting = new DataTable();
                dtCounting.Columns.Add("idDevice", typeof(string));
                dtCounting.Columns.Add("EventId", typeof(string));
                dtCounting.Columns.Add("Enters", typeof(int));
                dtCounting.Columns.Add("Exits", typeof(int));
                dtCounting.Columns.Add("EventTime", typeof(DateTime));

                // Adicionar dados ao DataTable
                DataRow row = dtCounting.NewRow();
                row["idDevice"] = _idDevice;
                // A null event id is stored as "unknown".
                row["EventId"] = eventId ?? "unknown";
                row["Enters"] = enters;
                row["Exits"] = exits;
                row["EventTime"] = eventDateTime;
                dtCounting.Rows.Add(row);
            }
            catch (Exception ex)
            {
                LogMessage($"Erro ao notificar evento de contagem: {ex.Message}");
            }
        }

        // Método para configurar AlarmServer para apontar para nossa aplicação
        private bool SetAlarmServerConfig()
        {
            try
            {
                // Points the camera's alarm server at _serverIp and _serverPort with a POST on the
                // main port, then reads the setting back. It returns false only when the POST
                // fails or an exception occurs; once the POST succeeds, the result is true
                // whatever the read-back shows.
                var handler = new HttpClientHandler()
                {
                    Credentials = new NetworkCredential(_communicationLogin, _communicationPassword)
                };

                // A client local to this call, with its own 30-second timeout and disposed at the
                // end; it does not touch _httpClient.
                using (var client = new HttpClient(handler))
                {
                    client.BaseAddress = new Uri($"http://{_ip}:{_port}");
                    client.Timeout = TimeSpan.FromSeconds(30);

                    // Configurar servidor de alarme para apontar para nossa aplicação
                    string requestXml = $@"<?xml version=""1.0"" encoding=""UTF-8""?>
<config version=""1.0"" xmlns=""http://www.ipc.com/ver10"">
    <alarmServer>
        <serverAddr type=""string""><![CDATA[{_serverIp}]]></serverAddr>
        <serverPort type=""uint16"" min=""1"" max=""65535"">{_serverPort}</serverPort>
        <enableHeartbeat type=""boolean"">true</enableHeartbeat>
        <heartbeatInterval type=""uint16"" min=""10"" max=""1800"">30</heartbeatInterval>
    </alarmServer>
</config>";

                    // The address is wrapped in CDATA so it is not parsed as markup, and the
                    // heartbeat interval of 30 lies inside the 10 to 1800 range the body states.
                    var content = new StringContent(requestXml, Encoding.UTF8);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/xml");

                    // Configurar headers corretamente (como SetSubscribe que funciona)
                    client.DefaultRequestHeaders.Clear();
                    // Uses the same headers as SetSubscribe: Basic credentials on the first
                    // request plus a fixed User-Agent and Accept.
                    string authString = Convert.ToBase64String(
                        Encoding.ASCII.GetBytes($"{_communicationLogin}:{_communicationPassword}"));
                    client.DefaultRequestHeaders.Add("Authorization", "Basic " + authString);
                    client.DefaultRequestHeaders.Add("User-Agent", "SafireConnector");
                    client.DefaultRequestHeaders.Add("Accept", "*/*");

                    LogMessage("=== SetAlarmServerConfig ===");
                    LogMessage($"Configurando alarm server para: {_serverIp}:{_serverPort}");
                    LogMessage($"XML enviado:\n{requestXml}");

                    // Blocking .Result; failing to reach the camera ends in the catch below with
                    // false.
                    var response = client.PostAsync("/SetAlarmServerConfig", content).Result;

                    LogMessage($"Status: {response.StatusCode}");

                    if (response.IsSuccessStatusCode)
                    {
                        string responseContent = response.Content.ReadAsStringAsync().Result;
                        LogMessage($"SetAlarmServerConfig configurado com sucesso: {responseContent}");

                        // Aguardar um pouco para aplicar as configurações
                        Task.Delay(1000).Wait();

                        // Verificar se a configuração foi aplicada corretamente
                        var verifyResponse = client.GetAsync("/GetAlarmServerConfig").Result;
                        if (verifyResponse.IsSuccessStatusCode)
                        {
                            string verifyContent = verifyResponse.Content.ReadAsStringAsync().Result;
                            LogMessage($"Verificação da configuração do AlarmServer:\n{verifyContent}");

                            // Verificar se a configuração foi aplicada corretamente
                            if (verifyContent.Contains("<serverAddr") && verifyContent.Contains($"{_serverIp}") &&
                                verifyContent.Contains("<serverPort") && verifyContent.Contains($"{_serverPort}"))
                            {
                                // Each test is a substring match over the whole reply; with
                                // _serverPort 80, for example, a body containing 8080 anywhere
                                // satisfies the port test.
                                LogMessage("Configuração do AlarmServer aplicada e verificada com sucesso!");
                                return true;
                            }
                            else
                            {
                                // A mismatch is only logged, and the result stays true.
                                LogMessage("AVISO: Configuração aplicada mas não confirmada na verificação");
                                return true; // Continua mesmo se não conseguir verificar
                            }
                        }
                        else
                        {
                            LogMessage($"AVISO: Não foi possível verificar a configuração (status: {verifyResponse.StatusCode})");
                            // A failed read-back is only a warning; the setup still counts as
                            // done.
                            return true; // Continua mesmo se não conseguir verificar
                        }
                    }
                    else
                    {
                        // The error body is read and logged before returning false, which makes
                        // ConnectEthernet fail.
                        string errorContent = response.Content.ReadAsStringAsync().Result;
                        LogMessage($"Erro ao configurar alarm server: {errorContent}");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage($"Erro no SetAlarmServerConfig: {ex.Message}");
                LogMessage($"StackTrace: {ex.StackTrace}");
                return false;
            }
        }
    }
}
