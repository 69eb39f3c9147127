/*
 * Serves one HTTP or HTTPS connection per instance. It reads the request line and headers byte by
 * byte, buffers any POST body, and passes itself to the HttpServer's GET, POST or OPTIONS handler.
 * That handler writes the response through the public outputStream, using the writeSuccess and
 * writeFailure helpers. A caller runs process for plain TCP or processHttps for TLS. Each one
 * builds its own streams, runs request parsing, then header reading, then dispatch in that order,
 * and finally flushes the output and closes the socket. The parsed method, URL, version and
 * headers stay in public fields so the server's handlers can read them from the instance they
 * receive.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Diagnostics;
using System.Net.Security;
using System.Threading;
using System.Security.Cryptography.X509Certificates;

namespace Eldalix.EverestAPI
{ 
    /// <summary>
    /// Fields are filled while one request is read and are never cleared, and both processing paths
    /// close the TcpClient given to the constructor, so each accepted client gets its own instance.
    /// </summary>
    public class HttpProcessor
    {
        /// <summary>
        /// The accepted client; process and processHttps both close it when they finish.
        /// </summary>
        public TcpClient socket;
        /// <summary>
        /// Server that owns the request handlers; the dispatch methods pass this instance back to
        /// it, and processHttps reads its TLS protocol setting from it.
        /// </summary>
        public HttpServer srv;

        /// <summary>
        /// Buffered network stream, used only by the plain path. Header lines and the POST body
        /// must both come from it, because bytes read ahead during line parsing stay in its buffer.
        /// </summary>
        private Stream inputStream;

        /// <summary>
        /// TLS stream, used only by processHttps; the request line, headers and body are read from
        /// it directly, and the output writer is layered over it.
        /// </summary>
        private SslStream sslStream;
        /// <summary>
        /// Loaded from the pfx file again on every HTTPS connection.
        /// </summary>
        private X509Certificate serverCertificate;

        /// <summary>
        /// Writer that handlers use for response headers and text; in both paths it sits on its own
        /// BufferedStream, so nothing reaches the client until the final Flush in process or
        /// processHttps.
        /// </summary>
        public StreamWriter outputStream;

        /// <summary>
        /// Upper-cased first token of the request line; dispatch compares it against GET, POST and
        /// OPTIONS.
        /// </summary>
        public String http_method;
        /// <summary>
        /// Second token of the request line, stored exactly as sent, with any query string included
        /// and no decoding.
        /// </summary>
        public String http_url;
        /// <summary>
        /// Third token of the request line, stored as sent and never checked.
        /// </summary>
        public String http_protocol_versionstring;
        /// <summary>
        /// Keys are compared case-insensitively, so handlers find "content-length" and
        /// "Content-Length" alike; a repeated header keeps only its last value.
        /// </summary>
        public Hashtable httpHeaders = new Hashtable(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Caps three things: the length of one line in characters, the summed length of all header
        /// lines, and the POST Content-Length in bytes.
        /// </summary>
        private static int MAX_POST_SIZE = 104857600; // 100 MB
        /// <summary>
        /// Chunk size for body reads; each Read asks for at most this many bytes.
        /// </summary>
        private const int BUF_SIZE = 4096;

        /// <summary>
        /// Separator used to build the certificate path.
        /// </summary>
        private string dirslash = "/";

        // Act like windows thread id for logging 
        public int GetCurrentThreadId()
            {
                // Returns 0 on every call, so the ThreadID field of every log line reads 0; the
                // Pooled field is the only thread detail that varies.
                return 0;
            }

        /// <summary>
        /// Only stores its arguments; no stream is opened until process or processHttps runs.
        /// </summary>
        public HttpProcessor(TcpClient s, HttpServer srv)
        {
            this.socket = s;
            this.srv = srv;
        }

        /// <summary>
        /// Close TCP Socket
        /// </summary>
        public void CloseServer()
        {
            // Closes input, then output, then the socket. On the plain path the writer wraps the
            // input stream, so closing either one reaches the same network stream.
            this.inputStream.Close();
            this.outputStream.Close();
            this.socket.Close();
        }

        private string GetEverestPath()
        {
            // Builds "/usr/local/bin/everestengine" from dirslash; processHttps appends the
            // certificate folder and file name to it.
            return this.dirslash + "usr" + this.dirslash + "local" + this.dirslash + "bin" + this.dirslash + "everestengine";
        }

        /// <summary>
        /// Reads one line a byte at a time, dropping every carriage return and stopping at a line
        /// feed or at end of stream. The line feed is consumed but not returned. At end of stream
        /// it returns whatever was collected, often an empty string, and it never returns null.
        /// </summary>
        private string streamReadLine(Stream inputStream)
        {
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Entered method");
            int next_char;
            StringBuilder data = new StringBuilder();
            bool lineTooLong = false;

            try
            {

                while (true)
                {
                    // ReadByte goes through the BufferedStream, so the network is asked for larger
                    // blocks while this loop still sees one byte at a time.
                    next_char = inputStream.ReadByte();

                    if (next_char == '\n') { break; }
                    // A carriage return is skipped anywhere in the line, not only just before the
                    // line feed.
                    if (next_char == '\r') { continue; }
                    // -1 means the peer closed the connection; the loop ends with the partial data
                    // after a one-millisecond pause.
                    if (next_char == -1) { Thread.Sleep(1); break; };
                    // Checked before appending, so a line can hold exactly MAX_POST_SIZE
                    // characters, and the byte after that sets the flag.
                    if (data.Length >= MAX_POST_SIZE) { lineTooLong = true; break; }
                    // Convert.ToChar maps each byte to the char with the same code, so a
                    // multi-byte UTF-8 sequence becomes several characters rather than one decoded
                    // character.
                    data.Append(Convert.ToChar(next_char));

                }

            }
            catch (Exception openex)
            {
                // Read errors such as a reset connection are logged and swallowed. The method then
                // returns the partial text, which callers treat as an ordinary line.
                Trace.WriteLine(this.BuildLogLineEntry((int)LogType.ERROR, MethodBase.GetCurrentMethod().Name) + "An error occured reading the stream.  Exception: " + openex.Message + " Source: " + openex.Source + " Stack: " + openex.StackTrace);
            }

            // Thrown outside the try, so the catch above does not swallow it and it reaches
            // process, which answers with writeFailure.
            if (lineTooLong)
            {
                throw new Exception("http line too long");
            }

            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Exiting method");

            return data.ToString();
        }


        /// <summary>
        /// Same line reading as streamReadLine, but over the TLS stream and with no pause at end of
        /// stream. Here ReadByte is called on the SslStream itself, with no BufferedStream in front
        /// of it.
        /// </summary>
        private string streamReadLineHttps(Stream inputStreamHttps)
        {
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Entered method");
            int next_charHttps;
            StringBuilder dataHttps = new StringBuilder();
            bool lineTooLongHttps = false;

            try
            {


                while (true)
                {

                    next_charHttps = inputStreamHttps.ReadByte();

                    if (next_charHttps == '\n') { break; }
                    if (next_charHttps == '\r') { continue; }
                    // End of stream ends the line at once and returns the partial text.
                    if (next_charHttps == -1) { break; };
                    // Same boundary as the plain reader: exactly MAX_POST_SIZE characters fit, and
                    // one more sets the flag.
                    if (dataHttps.Length >= MAX_POST_SIZE) { lineTooLongHttps = true; break; }
                    dataHttps.Append(Convert.ToChar(next_charHttps));

                }

            }
            catch (Exception openex)
            {
                // A ReadTimeout that expires in the middle of a line surfaces as an IOException
                // and is swallowed here, so the caller gets a short line instead of an exception.
                Trace.WriteLine(this.BuildLogLineEntry((int)LogType.ERROR, MethodBase.GetCurrentMethod().Name) + "An error occured reading the stream.  Exception: " + openex.Message + " Source: " + openex.Source + " Stack: " + openex.StackTrace);
            }

            if (lineTooLongHttps)
            {
                // Escapes to processHttps, which logs it and answers with writeFailure.
                throw new Exception("http line too long");
            }

            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Exiting method");

            return dataHttps.ToString();
        }


        /// <summary>
        /// Handles one plain-TCP request: it sets up the streams, parses, dispatches, flushes, then
        /// drops the stream references and closes the socket. A method other than GET, POST or
        /// OPTIONS matches no branch, so nothing is written and the client sees only the connection
        /// closing.
        /// </summary>
        public void process()
        {            
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Entered method");
            try
            {
                // we can't use a StreamReader for input, because we need to be able to read the post body without
                // handling unicode
                Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Creating buffered input stream.");
                // Input is read as raw bytes; the buffer spares streamReadLine one socket call per
                // byte.
                this.inputStream = new BufferedStream(this.socket.GetStream());

                // we probably shouldn't be using a streamwriter for all output from handlers either
                Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Creating output stream writer.");
                // The writer's BufferedStream wraps inputStream rather than the network stream, so
                // response bytes pass through two buffers before they reach the socket, and
                // closing the writer also closes the input side.
                this.outputStream = new StreamWriter(new BufferedStream(inputStream));
                try
                {
                    // The request line is the first line on the wire, so parseRequest must run
                    // before readHeaders; both advance the same position in inputStream.
                    this.parseRequest();
                    this.readHeaders();
                    // http_method was upper-cased in parseRequest, so a request sent as "get" also
                    // matches here.
                    if (this.http_method.Equals("GET"))
                    {
                        Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Handling GET request.");
                        this.handleGETRequest();
                    }
                    else if (this.http_method.Equals("POST"))
                    {
                        Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Handling POST request.");
                        this.handlePOSTRequest();
                    }
                    else if (this.http_method.Equals("OPTIONS"))
                    {
                        Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Handling POST request.");
                        this.handleOPTIONSRequest();
                    }
                }
                catch (Exception e)
                {
                    // Any failure in parsing, header reading, body reading or a handler lands
                    // here, including a non-numeric Content-Length. The client then gets the 404
                    // from writeFailure, placed after anything a handler already wrote into the
                    // buffer.
                    Trace.WriteLine(this.BuildLogLineEntry((int)LogType.ERROR, MethodBase.GetCurrentMethod().Name) + "Exception: " + e.ToString());
                    this.writeFailure();
                }
                Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Flushing output stream.");
                // Flushing the StreamWriter also flushes the BufferedStreams beneath it, and this
                // is when the response actually leaves the process.
                this.outputStream.Flush();

            }
            catch (Exception ED)
            {
                // Catches failures of the stream setup or of the Flush, for example when the
                // client has already disconnected.
                Trace.WriteLine(this.BuildLogLineEntry((int)LogType.ERROR, MethodBase.GetCurrentMethod().Name) + "Error performing 'process.'  Exception: " + ED.Message);
            }

            try
            {
                // Clean up stream and socket memory.
                Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Disposing input and output streams.");
                // Only drops the references; the streams are not closed one by one, and closing
                // the socket below ends the connection beneath them.
                this.inputStream = null; this.outputStream = null;

                Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Closing socket");
                // Sits after the outer catch, so the socket is closed even when parsing or
                // flushing failed.
                socket.Close();

            }
            catch (Exception EF)
            {
                Trace.WriteLine(this.BuildLogLineEntry((int)LogType.ERROR, MethodBase.GetCurrentMethod().Name) + "An error occured during process cleanup.  Exception: " + EF.Message);
            }

            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Exiting method");
        }


        /// <summary>
        /// TLS counterpart of process. It performs the server handshake with a certificate loaded
        /// from disk, then parses, dispatches and flushes over the encrypted stream. Handshake, I/O
        /// and disposal errors are logged by type before the socket is closed.
        /// </summary>
        public void processHttps()
        {
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Entered method");
            try
            {
                Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Setting up SSL stream.");
                // leaveInnerStreamOpen is false, so closing sslStream also closes the socket's
                // network stream.
                this.sslStream = new SslStream(this.socket.GetStream(), false);

                // find the certificate
                Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Finding certificate.");
                // Resolves to /usr/local/bin/everestengine/Certificates/everestengine2.pfx.
                string serverCertificateFile = this.GetEverestPath() + this.dirslash + "Certificates" + this.dirslash + "everestengine2.pfx";
                Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Loading certificate.");
                // MachineKeySet places the imported private key in the machine-level key store
                // instead of the current user's.
                this.serverCertificate = new X509Certificate2(serverCertificateFile, "CERTIFICATE_PASSWORD_PLACEHOLDER", X509KeyStorageFlags.MachineKeySet);

                try
                {
                    Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Authenticating as server.");
                    // No client certificate is requested and revocation is not checked; the
                    // allowed protocol versions come from srv.EverNextRef.CurrentSslProtocol. The
                    // call blocks until the handshake completes, or until it fails with an
                    // AuthenticationException or IOException.
                    this.sslStream.AuthenticateAsServer(this.serverCertificate, false, this.srv.EverNextRef.CurrentSslProtocol, false);
                    // This line and the ones after it log details of the server's own certificate
                    // after each handshake, including its public key and raw encoded data.
                    Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Certifcate Name: " + this.serverCertificate.Subject);
                    Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Certifcate Serial Number: " + this.serverCertificate.GetSerialNumberString());
                    Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Certifcate Issuer: " + this.serverCertificate.Issuer);
                    Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Certifcate Effective Data: " + this.serverCertificate.GetEffectiveDateString());
                    Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Certifcate Expiration Date: " + this.serverCertificate.GetExpirationDateString());
                    Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Certifcate Formate: " + this.serverCertificate.GetFormat());
                    Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Certifcate Key Algorithm: " + this.serverCertificate.GetKeyAlgorithm());
                    Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Certifcate Public Key: " + this.serverCertificate.GetPublicKeyString());
                    Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Certifcate Raw Data: " + this.serverCertificate.GetRawCertDataString());

                    Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Setting read and write timeouts.");
                    // Both timeouts are set after the handshake, so from here on each read and
                    // write of the request and response is bounded at 5000 ms.
                    this.sslStream.ReadTimeout = 5 * 1000;
                    this.sslStream.WriteTimeout = 5 * 1000;

                    // we probably shouldn't be using a streamwriter for all output from handlers either
                    Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Creating output stream.");
                    // The writer's buffer sits on sslStream, so response text is encrypted and
                    // sent only when it is flushed.
                    outputStream = new StreamWriter(new BufferedStream(this.sslStream));
                    try
                    {
                        Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Ready to parse HTTP request.");
                        // The request line and headers are read straight from sslStream, one
                        // ReadByte call per byte.
                        this.parseRequestHttps();

                        Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Ready to read HTTP headers.");
                        this.readHeadersHttps();

                        if (this.http_method.Equals("GET"))
                        {
                            this.handleGETRequestHttps();
                        }
                        else if (this.http_method.Equals("POST"))
                        {
                            this.handlePOSTRequestHttps();
                        }
                        else if (this.http_method.Equals("OPTIONS"))
                        {
                            this.handleOPTIONSRequestHttps();
                        }
                    }
                    catch (Exception e)
                    {
                        // Same fallback as the plain path: a parse, header, body or handler
                        // failure becomes a 404.
                        Trace.WriteLine(this.BuildLogLineEntry((int)LogType.ERROR, MethodBase.GetCurrentMethod().Name) + "An error occured during during HTTPS stream reading.  Exception: " + e.ToString());
                        this.writeFailure();
                    }
                    // Sends the buffered response through TLS; an IOException here, such as a
                    // write timeout, lands in the catch below.
                    outputStream.Flush();
                }
                // catch an IOException
                catch (IOException genioex)
                {
                    // Reached for I/O failures in the handshake or the final Flush; failures
                    // during parsing and handlers were already caught above.
                    Trace.WriteLine(this.BuildLogLineEntry((int)LogType.ERROR, MethodBase.GetCurrentMethod().Name) + "IO error occured.  Exception: " + genioex.Message);
                    // Close the SslStream.
                    sslStream.Close();
                }
                // catch and object disposed exception
                catch (ObjectDisposedException genobjdexa)
                {
                    Trace.WriteLine(this.BuildLogLineEntry((int)LogType.ERROR, MethodBase.GetCurrentMethod().Name) + "Object disposed error occured.  Exception: " + genobjdexa.Message);
                }
                // catch an authentication exception
                catch (System.Security.Authentication.AuthenticationException genserverauthex)
                {
                    // Raised by AuthenticateAsServer when negotiation fails, for example when
                    // client and server share no protocol version.
                    Trace.WriteLine(this.BuildLogLineEntry((int)LogType.ERROR, MethodBase.GetCurrentMethod().Name) + "Authentication error occured.  Exception: " + genserverauthex.Message);
                }

                // Only drops the references; closing the socket below ends the connection.
                sslStream = null;
                outputStream = null;

                // Close the client connection.
                Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Closing socket.");
                this.socket.Close();
            }
            catch (Exception genex)
            {
                // Catches anything the typed catches above do not match, including failures to
                // load the pfx file before the handshake.
                Trace.WriteLine(this.BuildLogLineEntry((int)LogType.ERROR, MethodBase.GetCurrentMethod().Name) + "An error occured during HTTPS processing.  Exception: " + genex.Message);
            }

            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Exiting method");
        }
        

        /// <summary>
        /// Reads the first line and splits it on single spaces into method, URL and version.
        /// Example: "get /status HTTP/1.1" gives http_method "GET", http_url "/status" and version
        /// "HTTP/1.1".
        /// </summary>
        public void parseRequest()
        {
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Entered method");

            String request = this.streamReadLine(this.inputStream);
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Reading tokens.");
            string[] tokens = request.Split(' '); // Expected tokens: METHOD URL HTTP_VERSION

            // If there are not 3 tokens, we cannot continue
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Check length of tokens.");
            // Split does not merge spaces, so "GET  /x HTTP/1.1" with a double space yields four
            // tokens and fails. An empty line from a closed connection yields one token and fails
            // as well.
            if (tokens.Length != 3)
            {
                throw new Exception("invalid http request line");
            }
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Token length OK.  Value: " + tokens.Length.ToString());

            // Extract the HTTP method, URL, and version from the tokens
            http_method = tokens[0].ToUpper();
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "HTTP method: " + this.http_method);

            this.http_url = tokens[1];
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "HTTP URL: " + this.http_url);

            this.http_protocol_versionstring = tokens[2];
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "HTTP protocol version: " + this.http_protocol_versionstring);

            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Starting: " + request);
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Exiting method");
        }

        /// <summary>
        /// Reads "Name: value" lines into httpHeaders until the blank line that ends the header
        /// block. Because streamReadLine returns an empty string at end of stream, never null, a
        /// connection closed in the middle of the headers also leaves through the blank-line
        /// branch.
        /// </summary>
        public void readHeaders()
        {
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Entered method");
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Reading headers");
            String line;
            long headerBytes = 0;
            while ((line = streamReadLine(this.inputStream)) != null)
            {
                // Counts the characters of each line without its line ending; for example, "Host:
                // a" adds 7.
                headerBytes += line.Length;
                if (headerBytes > MAX_POST_SIZE)
                {
                    throw new Exception("http headers too large");
                }

                if (line.Equals(""))
                {
                    Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Exiting method");
                    return;
                }

                // Splits at the first colon only, so a value such as "server:8080" in "Host:
                // server:8080" keeps its own colon.
                int separator = line.IndexOf(':');
                if (separator == -1)
                {
                    throw new Exception("invalid http header line: " + line);
                }

                String name = line.Substring(0, separator);
                int pos = separator + 1;

                // Only spaces after the colon are skipped; tabs and trailing spaces stay in the
                // value, and the name is not trimmed. Example: "Content-Length:  42" gives name
                // "Content-Length", pos moves past both spaces, and the value is "42"; "X-Empty:"
                // gives an empty value.
                while ((pos < line.Length) && (line[pos] == ' '))
                {
                    pos++; // strip any spaces
                }
                            
                string value = line.Substring(pos, line.Length - pos);
                Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Header Name: " + name + ", " + "Header Value: " + value);
                
                // An AppInstId header in any letter case is stored under the upper-case key.
                if (name.ToUpper() == "APPINSTID")
                {
                    this.httpHeaders[name.ToUpper()] = value;
                }
                else
                {
                    // Other names keep their spelling as sent; because the table ignores case, a
                    // later header differing only in case overwrites the earlier value.
                    this.httpHeaders[name] = value;
                }
                
            }
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Exiting method");
        }

        /// <summary>
        /// Hands the whole instance to the server, which reads http_url and httpHeaders from it and
        /// writes the response through outputStream.
        /// </summary>
        public void handleGETRequest()
        {
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Entering method");
            this.srv.handleGETRequest(this);
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Exiting method");
        }

        /// <summary>
        /// Passes the instance to the server's OPTIONS handler; no request body is read on this
        /// path.
        /// </summary>
        public void handleOPTIONSRequest()
        {
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Entering method");
            this.srv.handleOPTIONSRequest(this);
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Exiting method");
        }
        
        /// <summary>
        /// Reads exactly Content-Length bytes of body into memory, then gives the server a
        /// StreamReader positioned at the first byte. With no Content-Length header, or a value of
        /// zero or less, the server receives an empty stream.
        /// </summary>
        public void handlePOSTRequest()
        {
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Entered method");
            // this post data processing just reads everything into a memory stream.
            // this is fine for smallish things, but for large stuff we should really
            // hand an input stream to the request processor. However, the input stream 
            // we hand him needs to let him see the "end of the stream" at this content 
            // length, because otherwise he won't know when he's seen it all! 

            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "get post data start");
            int content_len = 0;
            MemoryStream ms = new MemoryStream();
            if (this.httpHeaders.ContainsKey("Content-Length"))
            {
                // Parses the header text; a non-numeric value throws FormatException, which
                // process turns into a 404.
                content_len = Convert.ToInt32(this.httpHeaders["Content-Length"]);
                // A limit in bytes, checked before any body byte is read.
                if (content_len > MAX_POST_SIZE)
                {
                    throw new Exception(
                        string.Format("POST Content-Length({0}) too big for this simple server",
                          content_len));
                }
                byte[] buf = new byte[BUF_SIZE];
                int to_read = content_len;
                while (to_read > 0)
                {
                    // Reads from inputStream, the same BufferedStream the header lines came from,
                    // so body bytes already pulled into its buffer are returned first. Example: a
                    // length of 10000 asks for 4096, then 4096, then 1808 bytes when each Read
                    // fills its request; a shorter read simply loops again.
                    int numread = this.inputStream.Read(buf, 0, System.Math.Min(BUF_SIZE, to_read));
                    // A 0 from Read means the peer closed before the full length arrived; the
                    // exception that follows means the server handler is never called.
                    if (numread == 0)
                    {
                        if (to_read == 0)
                        {
                            break;
                        }
                        else
                        {
                            throw new Exception("client disconnected during post");
                        }
                    }
                    to_read -= numread;
                    ms.Write(buf, 0, numread);
                }
                // Rewinds to the first body byte, since the writes left the position at the end.
                ms.Seek(0, SeekOrigin.Begin);
            }        
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "get post data end");
            // The StreamReader decodes the buffered bytes, as UTF-8 by default with
            // byte-order-mark detection.
            this.srv.handlePOSTRequest(this, new StreamReader(ms));
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Exiting method");
        }


        /// <summary>
        /// Same request-line parsing and three-token rule as parseRequest, but it reads from
        /// sslStream.
        /// </summary>
        public void parseRequestHttps()
        {
            
            String request = this.streamReadLineHttps(this.sslStream);

            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Reading tokens.");
            string[] tokens = request.Split(' '); // Expected tokens: METHOD URL HTTP_VERSION

            // If there are not 3 tokens, we cannot continue
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Check length of tokens.");
            if (tokens.Length != 3)
            {
                throw new Exception("invalid http request line");
            }
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Token length OK.  Value: " + tokens.Length.ToString());

            // Extract the HTTP method, URL, and version from the tokens
            http_method = tokens[0].ToUpper();
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "HTTP method: " + this.http_method);

            this.http_url = tokens[1];
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "HTTP URL: " + this.http_url);

            this.http_protocol_versionstring = tokens[2];
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "HTTP protocol version: " + this.http_protocol_versionstring);

            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Starting: " + request);           
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Exiting method");
        }

        /// <summary>
        /// Same header rules as readHeaders (first-colon split, leading spaces skipped, AppInstId
        /// upper-cased), applied to lines read from sslStream.
        /// </summary>
        public void readHeadersHttps()
        {
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Entered method");
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Reading headers");
            String line;


            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Checking for a new line in stream.");
            long headerBytes = 0;
            while ((line = streamReadLineHttps(this.sslStream)) != null)
            {
                // The running total counts characters without line endings, as in the plain path.
                headerBytes += line.Length;
                if (headerBytes > MAX_POST_SIZE)
                {
                    throw new Exception("http headers too large");
                }

                if (line.Equals(""))
                {
                    Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
                    return;
                }

                int separator = line.IndexOf(':');
                if (separator == -1)
                {
                    throw new Exception("invalid http header line: " + line);
                }

                String name = line.Substring(0, separator);
                int pos = separator + 1;

                while ((pos < line.Length) && (line[pos] == ' '))
                {
                    pos++; // strip any spaces
                }

                string value = line.Substring(pos, line.Length - pos);
                Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Header Name: " + name + ", " + "Header Value: " + value);

                if (name.ToUpper() == "APPINSTID")
                {
                    this.httpHeaders[name.ToUpper()] = value;
                }
                else
                {
                    this.httpHeaders[name] = value;
                }   
            }
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Exiting method");
        }

        /// <summary>
        /// Calls the same server GET handler as the plain path; only the stream under outputStream
        /// differs.
        /// </summary>
        public void handleGETRequestHttps()
        {
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Entered method");
            this.srv.handleGETRequest(this);
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Exiting method");
        }

        /// <summary>
        /// Calls the same server OPTIONS handler as the plain path.
        /// </summary>
        public void handleOPTIONSRequestHttps()
        {
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Entered method");
            this.srv.handleOPTIONSRequest(this);
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Exiting method");
        }

        /// <summary>
        /// Same body reading as handlePOSTRequest but from sslStream. The header lines were taken
        /// from that stream one byte at a time, so the next byte read is the first body byte.
        /// </summary>
        public void handlePOSTRequestHttps()
        {
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Entered method");
            // this post data processing just reads everything into a memory stream.
            // this is fine for smallish things, but for large stuff we should really
            // hand an input stream to the request processor. However, the input stream 
            // we hand him needs to let him see the "end of the stream" at this content 
            // length, because otherwise he won't know when he's seen it all! 

            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "get post data start");
            int content_len = 0;
            MemoryStream ms = new MemoryStream();
            if (this.httpHeaders.ContainsKey("Content-Length"))
            {
                content_len = Convert.ToInt32(this.httpHeaders["Content-Length"]);
                if (content_len > MAX_POST_SIZE)
                {
                    throw new Exception(
                        String.Format("POST Content-Length({0}) too big for this simple server",
                          content_len));
                }
                byte[] buf = new byte[BUF_SIZE];
                int to_read = content_len;
                while (to_read > 0)
                {
                    // SslStream.Read may return fewer bytes than requested, such as one TLS record
                    // at a time, so the loop continues until to_read reaches 0. Each call is
                    // bounded by the 5-second ReadTimeout, and an expiry throws IOException, which
                    // processHttps answers with a 404.
                    int numread = this.sslStream.Read(buf, 0, Math.Min(BUF_SIZE, to_read));
                    if (numread == 0)
                    {
                        if (to_read == 0)
                        {
                            break;
                        }
                        else
                        {
                            throw new Exception("client disconnected during post");
                        }
                    }
                    to_read -= numread;
                    ms.Write(buf, 0, numread);
                }
                ms.Seek(0, SeekOrigin.Begin);
            }
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "get post data end");
            this.srv.handlePOSTRequest(this, new StreamReader(ms));
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Exiting method");
        }
        
        /// <summary>
        /// Writes a 200 status line and headers ending with an empty line, so the caller's
        /// following writes become the body. No Content-Length is sent, and "Connection: close"
        /// lets the client treat the end of the connection as the end of the body. Each line ends
        /// with the writer's NewLine string.
        /// </summary>
        public void writeSuccess()
        {
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Entered method");
            this.outputStream.WriteLine("HTTP/1.1 200 OK");
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Access-Control-Allow-Origin");
            this.outputStream.WriteLine("Access-Control-Allow-Origin: *");
            this.outputStream.WriteLine("Content-Type: text/html");
            this.outputStream.WriteLine("Cache-Control: max-age=0,no-cache,no-store");
            this.outputStream.WriteLine("Connection: close");
            this.outputStream.WriteLine("");
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Exiting method");
        }

        /// <summary>
        /// Writes the same headers with a caller-chosen Content-Type; unlike the other overload, it
        /// writes no trace lines.
        /// </summary>
        public void writeSuccess(string content_type)
        {
            this.outputStream.WriteLine("HTTP/1.1 200 OK");
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Access-Control-Allow-Origin");
            this.outputStream.WriteLine("Access-Control-Allow-Origin: *");
            this.outputStream.WriteLine("Content-Type: " + content_type);
            this.outputStream.WriteLine("Cache-Control: max-age=0,no-cache,no-store");
            this.outputStream.WriteLine("Connection: close");
            this.outputStream.WriteLine("");
        }

        /// <summary>
        /// Answers a CORS preflight with 204 and no body. The client may reuse the answer for 86400
        /// seconds (one day) and may send the AppInstId header, and the allowed origin is echoed
        /// from the argument rather than "*".
        /// </summary>
        public void writeSuccessOptionsRequest(string origindomain)
        {
            // Ok status
            // Deny all methods besides these:
            this.outputStream.WriteLine("HTTP/1.1 204 No Content");
            this.outputStream.WriteLine("Access-Control-Allow-Methods: GET, POST, OPTIONS");
            this.outputStream.WriteLine("Access-Control-Max-Age: 86400");
            this.outputStream.WriteLine("Access-Control-Allow-Headers: AppInstId");
            this.outputStream.WriteLine("Access-Control-Allow-Origin: " + origindomain);
            this.outputStream.WriteLine("Content-Length: 0");            
            this.outputStream.WriteLine("Connection: close");
            this.outputStream.WriteLine("");
        }

        /// <summary>
        /// Builds the header block with explicit CRLF line ends, encodes it as UTF-8 and writes it
        /// to the writer's BaseStream. This skips the StreamWriter's own buffer, so raw binary body
        /// bytes can follow on the same stream. With the default length argument, "Content-Length:"
        /// is sent with an empty value.
        /// </summary>
        public void writeSuccessImage(string content_type, string length = "")
        {
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Entered method");
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Access-Control-Allow-Origin");

            string httpHeader = "HTTP/1.1 200 OK\r\n"
                + "Cache-Control: max-age=0,no-cache,no-store\r\n"
                + "Access-Control-Allow-Origin: *\r\n"
                + "Content-Length: " + length + "\r\n"
                + "Content-Type: " + content_type + "\r\n"
                + "Connection: close\r\n\r\n";

            byte[] headersArray = System.Text.Encoding.UTF8.GetBytes(httpHeader);
            // Text written through outputStream and not yet flushed stays in the StreamWriter's
            // buffer, so it reaches the client after these bytes; the final Flush sends both.
            outputStream.BaseStream.Write(headersArray, 0, headersArray.Length);
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Exiting method");
        }

        /// <summary>
        /// The default failure that process and processHttps use when anything throws: a 404 status
        /// with headers only and no body.
        /// </summary>
        public void writeFailure()
        {
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Entered method");
            this.outputStream.WriteLine("HTTP/1.1 404 File not found");
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Access-Control-Allow-Origin");
            this.outputStream.WriteLine("Access-Control-Allow-Origin: *");
            this.outputStream.WriteLine("Connection: close");
            this.outputStream.WriteLine("");
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Exiting method");
        }

        /// <summary>
        /// Status code and reason phrase come from the caller; for example, (500, "Internal Server
        /// Error") produces "HTTP/1.1 500 Internal Server Error".
        /// </summary>
        public void writeFailure(int httpCode, string description)
        {
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Entered method");
            this.outputStream.WriteLine("HTTP/1.1 " + httpCode.ToString() + " " + description);
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Access-Control-Allow-Origin");
            this.outputStream.WriteLine("Access-Control-Allow-Origin: *");
            this.outputStream.WriteLine("Connection: close");
            this.outputStream.WriteLine("");
            Trace.WriteLine(this.BuildLogLineEntry((int)LogType.INFO, MethodBase.GetCurrentMethod().Name) + "Exiting method");
        }

        /// <summary>
        /// Returns the prefix for a trace line: timestamp, assembly name, class name, process id,
        /// ThreadID, thread-pool flag, calling method name and level, joined by "&gt;&gt;&gt;". It
        /// ends in " - " so the caller can append the message text. The int argument is compared
        /// with LogType values cast to int.
        /// </summary>
        private string BuildLogLineEntry(int entrytype, string functionname)
        {
            string logtype = "";
            switch (entrytype)
            {
                case (int)LogType.INFO:
                    logtype = "INFO";
                    break;
                case (int)LogType.WARN:
                    logtype = "WARN";
                    break;
                case (int)LogType.ERROR:
                    logtype = "ERR";
                    break;
                case (int)LogType.CRITICAL:
                    logtype = "FATAL";
                    break;
                // Any value that matches no LogType case gets "UNKN".
                default:
                    logtype = "UNKN";
                    break;

            }

            // The process id and assembly name are looked up again for each log line.
            return this.GetCurrentDateTimeStamp() + ">>>"

                + Assembly.GetExecutingAssembly().GetName().Name + ">>>"

                + "Class: " + this.GetType().Name + ">>>"

                + "ProcessID: " + Process.GetCurrentProcess().Id.ToString() + ">>>"

                + "ThreadID: " + this.GetCurrentThreadId().ToString() + ">>>"

                + "Pooled: " + Thread.CurrentThread.IsThreadPoolThread.ToString() + ">>>"

                + functionname + ">>>"

                + logtype + " - ";
        }

        private string GetCurrentDateTimeStamp()
        {
            DateTime dtime = DateTime.Now;
            return dtime.Year.ToString() + "/" + dtime.Month.ToString() + "/" + dtime.Day.ToString() + " " + dtime.Hour.ToString().PadLeft(2, '0') + "." + dtime.Minute.ToString().PadLeft(2, '0') + "." + dtime.Second.ToString().PadLeft(2, '0') + "." + dtime.Millisecond.ToString().PadLeft(3, '0');
        }
    } 
}
