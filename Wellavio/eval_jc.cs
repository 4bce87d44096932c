/*
 * Logs one user in to a remote filter service, applies the rules it returns, and keeps them fresh.
 * eval_h runs the first login, applies a successful reply through eval_a(FilterLoginResponse), and
 * starts eval_t on a thread; that loop calls eval_o to re-login at each period. Every exchange
 * serializes a request to JSON and encodes it with Module1.eval_a under a key built at run time.
 * It then POSTs the bytes through b or the static eval_a, decodes the reply with Module1.eval_b
 * under the same key, and deserializes it. The static members (a lock, a cached device id, a
 * mutex) are shared by all instances; the lock makes cloud updates for tracked users and sites run
 * one at a time.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Windows.Forms;

public partial class eval_jc : IDisposable
{
    /// <summary>
    /// The user this instance logs in for; eval_m and eval_f read its id and name, giving 0 and the
    /// empty string when it is null.
    /// </summary>
    public Wellavio.User a;

    private static string dl;

    private static string dm;

    /// <summary>
    /// Device identifier shared by every instance, filled on the first successful eval_e call and
    /// returned as is afterwards.
    /// </summary>
    private static string cachedDeviceId;

    private static string dp;

    /// <summary>
    /// Monitor lock taken by the static eval_a(List&lt;string&gt;), so only one cloud update runs
    /// at a time across all instances.
    /// </summary>
    private static object updateLock = new object();

    /// <summary>
    /// Static mutex that the first constructed instance creates and later instances reuse.
    /// </summary>
    public static Mutex dr = null;

    /// <summary>
    /// Thread running the eval_t refresh loop; eval_h creates and starts it.
    /// </summary>
    public Thread eval_g;

    public bool eval_i;

    /// <summary>
    /// Set once eval_r has added the user to the active set, so applying later login responses does
    /// not add it again.
    /// </summary>
    public bool eval_j;

    /// <summary>
    /// When non-empty, eval_r uses this key to find a Windows-user storage, clears that storage's
    /// user link, then empties this field.
    /// </summary>
    public string eval_k;

    //
    // ctor
    //
    public eval_jc(Wellavio.User user)
    {
        // Only the first instance creates the mutex, because later constructors find the static
        // field already set.
        if (dr == null)
        {
            dr = new Mutex();
        }

        // New instances start with both flags false, so the first eval_r call registers the user
        // as active.
        this.eval_i = false;
        this.eval_j = false;
        this.a = user;
    }

    /// <summary>
    /// Has no body; Dispose reaches it through eval_a(true), so it is where disposal work would
    /// run.
    /// </summary>
    private void eval_d()
    {
    }

    public void eval_h()
    {
        // Any exception here is logged and the refresh thread is not started.
        try
        {
            // A null reply leaves the user state untouched, but the refresh thread below is still
            // started.
            Wellavio.FilterLoginResponse filterLoginResponse = this.eval_l();
            if (filterLoginResponse != null)
            {
                if (filterLoginResponse.Result == "Success")
                {
                    // Rules are applied before the state turns to succeeded, so the loop in eval_t
                    // never sees a succeeded state with stale rules.
                    this.eval_a(filterLoginResponse);
                    this.a.state = eval_a9.SiteListLastUpdateSucceeded;
                    this.a.ReasonForFailedLogin = filterLoginResponse.Error;

                }
                else
                {
                    // After a failed first login the state blocks refreshes, because eval_t only
                    // re-logs in while the state is succeeded or needs-update.
                    this.a.state = eval_a9.SiteListLastUpdateFailed;
                    this.a.ReasonForFailedLogin = filterLoginResponse.Error;
                }
            }
            Wellavio.StoredLog.a("LoHAU0000", "Site List Update Loop started.", eval_lu.Info, this.eval_m(), this.eval_f());
            // The loop starts whatever the login outcome and runs until the user leaves storage or
            // an exception ends it.
            this.eval_g = new Thread(new ThreadStart(this.eval_t));
            this.eval_g.Start();
        }
        catch (Exception ex)
        {
            Wellavio.StoredLog.a("LoHAU0001", "Exception: $1", eval_lu.Info, this.eval_m(), true, 0, eval_f(), ex.Message);
        }
    }


    //
    //
    //
    public Stream b(string address, System.IO.MemoryStream dataOutput)
    {
        // Sends an already-encoded body and returns the raw response stream unread; the caller
        // must decode and close it.
        try
        {
            Wellavio.StoredLog.a("LoPST0000", "Getting url: $1", eval_lu.Info, this.eval_m(), this.eval_f(), address);

            //
            // building a POST url request on given URL
            //
            WebRequest request = WebRequest.Create(address);
            // ContentLength below is the whole stream length but CopyTo copies from the current
            // position, so callers must rewind dataOutput to 0 first.
            request.Method = "POST";
            request.ContentType = "text/plain; charset=us-ascii";
            request.ContentLength = dataOutput.Length;

            // GetRequestStream opens the connection; the body must be written before GetResponse
            // is called.
            Stream requestWriter = request.GetRequestStream();
            dataOutput.CopyTo(requestWriter);

            //
            // closing streams to the request
            //
            requestWriter.Close(); 
            // The caller's memory stream is closed here, so it cannot be reused after this call.
            dataOutput.Close();

            //
            // reading the response stream
            //
            Stream responseStream = request.GetResponse().GetResponseStream();
            // GetResponse throws for connection failures and for HTTP error statuses, and the
            // catch below turns either into a null result.
            return responseStream;
        }
        catch (Exception ex)
        {
            Wellavio.StoredLog.a("LoPST0001", "Exception while processing POST: $1", eval_lu.Info, this.eval_m(), true, 0, eval_f(), ex.Message);
        }
        // Callers treat null as "could not reach the server"; the login method maps it to an Error
        // response.
        return null;
    }

    /// <summary>
    /// Static twin of b with a caller-chosen content type; it logs at debug level with no user
    /// context, so static code such as the cloud update can use it.
    /// </summary>
    public static Stream eval_a(string address, System.IO.MemoryStream dataOutput, string contentType)
    {
        try
        {
            // The same rewind rule as in b applies: dataOutput must be at position 0, or the body
            // falls short of the declared length.
            Wellavio.StoredLog.a("LoPST0003", "Getting url: $0", eval_lu.Debug, 0, address);

            //
            // building a POST url request on given URL
            //
            WebRequest request = WebRequest.Create(address);
            request.Method = "POST";
            request.ContentType = contentType;
            request.ContentLength = dataOutput.Length;

            Stream requestWriter = request.GetRequestStream();
            dataOutput.CopyTo(requestWriter);

            //
            // closing streams to the request
            //
            requestWriter.Close();
            dataOutput.Close();

            //
            // reading the response stream
            //
            Stream responseStream = request.GetResponse().GetResponseStream();
            return responseStream;
        }
        catch (Exception ex)
        {
            Wellavio.StoredLog.a("LoPST0005", "Exception: $0", eval_lu.Debug, 0, ex.Message);
        }
        // Null means the POST or the read of the response failed; the failure is logged under
        // LoPST0005.
        return null;
    }


    /// <summary>
    /// this method required to do actual login to the remote server
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public Wellavio.FilterLoginResponse eval_a(Wellavio.FilterLoginRequest input)
    {
        // Stays 0 throughout; it is only passed to the log calls as their user id argument.
        int nUserId = 0;

        try
        {
            //
            // The parameter passed to server to enable us encrypt/decrypt request/response
            //
            string keyForEncryption = "LOGIN_KEY_PLACEHOLDER";
            // The same replacement is repeated wherever the login key is used, so requests and
            // responses are coded with one key.
            keyForEncryption = keyForEncryption.Replace("y", "kj");


            //
            // serialize request to server
            //
            MemoryStream requestStream = new MemoryStream();
            DataContractJsonSerializer replacedSerializer = new DataContractJsonSerializer(typeof(Wellavio.FilterLoginRequest));
            replacedSerializer.WriteObject(requestStream, input);
            // The stream is rewound so Module1.eval_a reads the JSON from its first byte.
            requestStream.Position = 0;

            // This encoded stream serves both the optional helper path and the network call, so
            // its position is reset after the helper copy.
            MemoryStream inputForLogin = Module1.eval_a(requestStream, keyForEncryption);

            // Everything in the helper path sits in this try with an empty catch, so any failure
            // there falls through to the normal network login.
            try
            {
            // The helper path runs only when this marker file exists in the common
            // application-data folder.
            if(File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\cydeTo\useBackup.dat"))
            {
                try
                {
                   // Runs before the helper; a failure is only logged and does not stop the helper
                   // path.
                   eval_ke.eval_g();
                 }
                 catch (Exception ex){

                    Wellavio.StoredLog.a("LoDOL0007", "Exception getting dirty words: $1", eval_lu.Info, this.eval_m(), true, 0, eval_f(), ex.Message);

                 }                    

                // The helper's executable and its exchange files are looked up under this Program
                // Files folder, not beside the marker.
                string filePathForExecution = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\Wellavio_Retry";

                // An old request file is removed first, so the helper never reads a request left
                // from an earlier attempt.
                if (File.Exists(filePathForExecution + @"\cydeTo\backup.txt"))
                {
                    File.Delete(filePathForExecution + @"\cydeTo\backup.txt");

                }

                FileStream backupFile = new FileStream(filePathForExecution + @"\cydeTo\backup.txt",FileMode.Create);

                try
                {
                    // After the copy the stream is seeked back to 0, so b can still send the full
                    // body if the helper yields no response.
                    inputForLogin.CopyTo(backupFile);
                    inputForLogin.Seek(0L,SeekOrigin.Begin);
                    backupFile.Flush();
                }
                catch (Exception ex)
                {
                    Wellavio.StoredLog.a("LoDOL0001", "Exception while writing backup: $1", eval_lu.Info, this.eval_m(), true, nUserId, eval_f(), ex.Message);
                }
                finally
                {
                    try
                    {
                        if (backupFile != null)
                        {
                            // Closed in finally so the file is released before the helper process
                            // opens it.
                            backupFile.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        Wellavio.StoredLog.a("LoDOL0002", "Exception while using backup: $1", eval_lu.Info, this.eval_m(), true, nUserId, eval_f(), ex.Message);
                    }
                }

                try
                {
                    // A missing executable is only logged, and the code then goes on to look for a
                    // response file anyway.
                    if (File.Exists(filePathForExecution + @"\cydeTo\secondTry.exe"))
                    {

                        Process backupProcess = new Process();

                        backupProcess.StartInfo.FileName = filePathForExecution + @"\cydeTo\secondTry.exe";
                        // Shell execute is off and all three standard streams are redirected, with
                        // no window shown, so the helper runs hidden and without prompts.
                        backupProcess.StartInfo.UseShellExecute = false;
                        backupProcess.StartInfo.RedirectStandardOutput = true;
                        backupProcess.StartInfo.RedirectStandardInput = true;
                        backupProcess.StartInfo.RedirectStandardError = true;
                        backupProcess.StartInfo.CreateNoWindow = true;
                        backupProcess.StartInfo.ErrorDialog = false;
                        backupProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

                        backupProcess.Start();
                        // WaitForExit has no timeout, so the login call blocks for as long as the
                        // helper runs.
                        backupProcess.WaitForExit();
                    }
                    else
                    {
                        Wellavio.StoredLog.a("LoDOL0003", "Weird it can't find the exe to run", eval_lu.Info, this.eval_m(), true, nUserId, eval_f());
                    }
                }
                catch (Exception ex)
                {
                    Wellavio.StoredLog.a("LoDOL0004", "Exception while writing backup: $1", eval_lu.Info, this.eval_m(), true, nUserId, eval_f(), ex.Message);
                }

                try
                {
                // If a response file exists it is decoded with the login key and returned at once,
                // skipping the network call.
                if (File.Exists(filePathForExecution + @"\cydeTo\backupResponse.txt"))
                {

                        string secondKeyForDecryption = "LOGIN_KEY_PLACEHOLDER";
                        secondKeyForDecryption = secondKeyForDecryption.Replace("y", "kj");


                        FileStream secondFile = new FileStream(filePathForExecution + @"\cydeTo\backupResponse.txt", FileMode.Open);
                        MemoryStream mem = null;
                            Wellavio.FilterLoginResponse retVal = null;
                            try
                            {
                                // The file stream is decoded into a memory stream, which is then
                                // deserialized as a login response.
                                mem = Module1.eval_b((Stream)secondFile, secondKeyForDecryption);
                                retVal = (Wellavio.FilterLoginResponse)new DataContractJsonSerializer(typeof(Wellavio.FilterLoginResponse)).ReadObject((Stream)mem);
                            }
                            finally
                            {
                                try
                                {
                                    if (secondFile != null)
                                    {
                                        // Both streams are closed even when decoding or
                                        // deserializing throws; errors while closing are only
                                        // logged.
                                        secondFile.Close();
                                    }
                                    if (mem != null)
                                    {
                                        mem.Close();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Wellavio.StoredLog.a("LoDOL0005", "Exception while writing backup: $1", eval_lu.Info, this.eval_m(), true, nUserId, eval_f(), ex.Message);
                                }
                            }

                            // If deserialization threw, this return is skipped; the catch below
                            // logs it and the method goes on to the network login.
                            return retVal;
                }
                }
                catch (Exception ex)
                {
                    Wellavio.StoredLog.a("LoDOL0006", "Exception while writing backup: $1", eval_lu.Info, this.eval_m(), true, nUserId, eval_f(), ex.Message);
                }

            }
            }
            catch (Exception)
            {

            }
           
            //
            // calling the server to login
            //
            Stream loginStream = this.b("http://backoffice.filterservice.example/filterlogin/filterlogin.svc/FilterLogin4", inputForLogin);

            // A null stream means b could not reach the server, so an Error response is built
            // rather than returning null.
            if (loginStream == null)
            {
                //
                // here we handle connection problems
                //
                
                Wellavio.FilterLoginResponse retVal = new Wellavio.FilterLoginResponse();
                 // Callers check Result for "Success", so "Error" sends them down their failure
                 // branch.
                 retVal.Result = "Error";
                 // Each entry starts with a language tag before the colon, and the helper on the
                 // user picks the text in the user's language.
                 retVal.Error = new Wellavio.FilterMultilingualText(new string[] {
				"en:Login failed. Cannot talk to server. Please try again or refresh.",
				"עב:כניסה למערכת נכשלה. אין תקשורת לשרת. נסה שוב או רענן."
			});

                 return retVal;
            }
            else
            {
                //
                // here we go with server good response (if everything went fine)
                //
                
                MemoryStream mem2 = Module1.eval_b(loginStream, keyForEncryption);
               
                //
                // deserialize server's response
                //
                DataContractJsonSerializer deserializer = new DataContractJsonSerializer(typeof(Wellavio.FilterLoginResponse));
                // The reply was decoded with the same key used to encode the request, then
                // deserialized into the response type.
                Wellavio.FilterLoginResponse retVal = (Wellavio.FilterLoginResponse)deserializer.ReadObject(mem2);
                return retVal;
            }
        }
        catch (Exception ex)
        {
            #region Call backup process

            // Reached when the network path throws, for example on a reply that cannot be decoded
            // or deserialized; the helper is tried again, this time from the common
            // application-data folder.
            if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\cydeTo\useBackup.dat"))
            {
                try
                {
                    // Here the helper runs only if both its executable and a response file already
                    // exist in that folder.
                    if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\cydeTo\secondTry.exe") &&
                        File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\cydeTo\backupResponse.txt"))
                    {

                        Process backupProcess = new Process();

                        backupProcess.StartInfo.FileName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\cydeTo\secondTry.exe";
                        backupProcess.StartInfo.UseShellExecute = false;
                        backupProcess.StartInfo.RedirectStandardOutput = true;
                        backupProcess.StartInfo.RedirectStandardInput = true;
                        backupProcess.StartInfo.RedirectStandardError = true;
                        backupProcess.StartInfo.CreateNoWindow = true;
                        backupProcess.StartInfo.ErrorDialog = false;
                        backupProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    
                        backupProcess.Start();
                        backupProcess.WaitForExit();



                    }

                }
                catch (Exception)
                {
                }


                try
                {
                    // The response file is read whether or not the helper ran just now; failures
                    // here are swallowed silently.
                    if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\cydeTo\backupResponse.txt"))
                    {

                        string secondKeyForDecryption = "LOGIN_KEY_PLACEHOLDER";
                        secondKeyForDecryption = secondKeyForDecryption.Replace("y", "kj");


                        FileStream secondFile = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\cydeTo\backupResponse.txt", FileMode.Open);
                        MemoryStream mem = null;

                        Wellavio.FilterLoginResponse retVal = null;
                        try
                        {
                            mem = Module1.eval_b((Stream)secondFile, secondKeyForDecryption);
                            retVal = (Wellavio.FilterLoginResponse)new DataContractJsonSerializer(typeof(Wellavio.FilterLoginResponse)).ReadObject((Stream)mem);
                        }
                        finally
                        {
                            try
                            {
                                if (secondFile != null)
                                {
                                    secondFile.Close();
                                }
                                if (mem != null)
                                {
                                    mem.Close();
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }

                        // A decoded helper response replaces the failed network result, and no
                        // exception is logged.
                        return retVal;
                    }
                }
                catch (Exception)
                {
                }

            }
            #endregion

            // Logged only when no helper response was returned; the method then yields null.
            Wellavio.StoredLog.a("LoDOL0000", "Exception while doing login: $1", eval_lu.Info, eval_m(), true, nUserId, eval_f(), ex.Message);


        }
        // Null means every path failed; eval_o logs it and keeps the state, while eval_b(User)
        // reports a refresh failure.
        return null;
    }



    /// <summary>
    /// Sends a cloud update request with its own run-time key and returns the decoded reply, or
    /// null on any failure.
    /// </summary>
    public static Wellavio.CloudUpdateResponse eval_a(Wellavio.CloudUpdateRequest input)
    {
        try
        {
            string keyForEncryption = "CLOUD_KEY_PLACEHOLDER";
            // This key comes from a different replacement than the login key; the request and the
            // reply both use it.
            keyForEncryption = keyForEncryption.Replace("e", "f");

            //
            // saving serialized request to memory stream in order to send to server
            //
            MemoryStream requestStream = new MemoryStream();
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Wellavio.CloudUpdateRequest));
            serializer.WriteObject(requestStream, input);
            requestStream.Position = 0;
            requestStream.Position = 0;

            // The JSON is encoded here; the POST and the decode of its reply follow in one
            // expression.
            MemoryStream inputStream = Module1.eval_a(requestStream, keyForEncryption);

            //
            // calling the server
            //
            MemoryStream outputStreamContent = Module1.eval_b(eval_jc.eval_a("http://backoffice.filterservice.example/filterLoginWelnoria/filterlogin.svc/CloudLogin83008263543", inputStream, "text/plain; charset=us-ascii"), keyForEncryption);

            //
            // deserializing the server's response
            //
			Wellavio.CloudUpdateResponse retVal6 = (Wellavio.CloudUpdateResponse) ( new DataContractJsonSerializer(typeof(Wellavio.CloudUpdateResponse)).ReadObject(outputStreamContent));
			
            // The deserialized reply is returned as is; the caller checks Success before using it.
            return retVal6;
        }
        catch (Exception ex)
        {
            // Failures are logged with user id -1 because this static method has no user context.
            Wellavio.StoredLog.a("LoDOL000b", "Error: $1", eval_lu.Info, -1, true, 0, "", ex.Message);

        }

        return null;
    }

    /// <summary>
    /// communicates with server and updates the maping of sites to users
    /// </summary>
    public void eval_o()
    {
        // Any exception is logged under LoUDN0003 and leaves the user state as it was.
        try
        {
            Wellavio.FilterLoginRequest request;

            // The needs-update state is the one case that asks eval_a for a full request; every
            // other state gets the delta form.
            if (a.state == eval_a9.SitesListNeedsUpdate)
            {
                //
                // returning full responce
                request = this.eval_a(true, false);
            }
            else
            {
                //
                // returning only delta from previous responce
                //
                request = this.eval_a(false, true);
            }

            //
            // Sending the login request to the server
            //
            Wellavio.FilterLoginResponse filterLoginResponse = this.eval_a(request);

            // A null reply is only logged; the state is unchanged, so the loop tries again after
            // the next sleep.
            if (filterLoginResponse == null)
            {
                Wellavio.StoredLog.a("LoUDN0000", "Login error, got a null", eval_lu.Info, this.eval_m(), true, 0, this.eval_f());
            }
            else if (filterLoginResponse.Result == "Success")
            {
                // Same order as the manual refresh in eval_b(User): apply the response, run
                // eval_c, then mark success.
                this.eval_a(filterLoginResponse);
                this.eval_c(filterLoginResponse);
                this.a.state = eval_a9.SiteListLastUpdateSucceeded;
                this.a.ReasonForFailedLogin = filterLoginResponse.Error;
             
            }
            else
            {
                string text = "";
                // Both branches choose the tc text when it is non-empty and otherwise the en text;
                // they differ only in which log overload they call.
                if (filterLoginResponse.Error.en == "Error while processing request")
                {
                    string errorText;
                    if (filterLoginResponse.Error.tc == "")
                    {
                        errorText = filterLoginResponse.Error.en;
                    }
                    else
                    {
                        errorText = filterLoginResponse.Error.tc;
                    }
                    text = errorText;
                    Wellavio.StoredLog.a("LoUDN0001", "Login error: $1", eval_lu.Info, this.eval_m(), true, 0, this.eval_f(), text);
                }
                else
                {
                    string errorText;
                    if (filterLoginResponse.Error.tc == "")
                    {
                        errorText = filterLoginResponse.Error.en;
                    }
                    else
                    {
                        errorText = filterLoginResponse.Error.tc;
                    }
                    text = errorText;
                    Wellavio.StoredLog.a("LoUDN0002", "Login error: $1", eval_lu.Info, this.eval_m(), this.eval_f(), text);
                }
                this.a.state = eval_a9.SiteListLastUpdateFailed;
                this.a.ReasonForFailedLogin = filterLoginResponse.Error;
                // Matched on the exact English wording, so these two cases reach eval_p only while
                // the server sends exactly this text.
                if ("Login failed. Wrong user name or password." == filterLoginResponse.Error.en || "Login failed. User is not active. Call support to activate." == filterLoginResponse.Error.en)
                {
                    this.eval_p();
                }
            }
        }
        catch (Exception ex2)
        {
            Wellavio.StoredLog.a("LoUDN0003", "Exception: $1", eval_lu.Info, this.eval_m(), true, 0, eval_f(), ex2.Message);
        }
    }


    //
    //
    //
    public bool eval_a(Wellavio.RuleBook ruleBook, System.Collections.Generic.List<Wellavio.LinkRule> tempSpecialRulesShouldNotTouchTheOneGlobal, Wellavio.LinkRule Link_rule)
    {
        //
        // checking the special order rules first high priority!
        //
        if (Link_rule == null)
            return false;

        // The return starts true and only a "dontaddgoogle" pattern turns it false; a null rule
        // returns false before any work.
        bool doNotAddToRuleMap = true;

        try
        {
			
            // The category check has its own try, so a failure here is logged and the rest of the
            // rule is still processed.
            if (Link_rule.UrlPattern.ToLower().Contains("special.cydeto.com/catrule"))
            {
                Wellavio.StoredLog.a("LoGPO0003", "Processing CAT based rule: $1", eval_lu.Info, this.eval_m(), this.eval_f(), Link_rule.UrlPattern);
                ruleBook.addSpecialCatRule(Link_rule);
            }
        }
        catch
        {
            // This log reads UrlPattern again; it reaches the outer caller only if that read
            // throws as well.
            Wellavio.StoredLog.a("LoGPO0004", "Failed to add CAT based rule: $1", eval_lu.Info, this.eval_m(), true, 0, this.eval_f(), Link_rule.UrlPattern);
        }


        //
        // Let's call url pattern to cat mapper and map url pattern
        //
        Wellavio.ruleAdder.addRule(Link_rule, ruleBook, this.eval_m(), this.eval_f());

        // The checks below are separate ifs, not else-ifs, so a single pattern can trigger more
        // than one of them.
        try
        {
            if (Link_rule.UrlPattern.ToLower().Contains("special.cydeto.com/addblockedmime"))
            {
                Wellavio.StoredLog.a("LoGPO0005", "Processing Rule To Scan for Blocked Mime Type rule: $1", eval_lu.Info, this.eval_m(), true, 0, this.eval_f(), Link_rule.UrlPattern);
                // Value after the first "=" that follows "?": "…/addblockedmime?type=video/mp4"
                // gives "type=video/mp4", then "video/mp4"; with no "?" IndexOf gives -1, so the
                // whole pattern is used.
                string query = Link_rule.UrlPattern.Substring(Link_rule.UrlPattern.IndexOf("?") + 1);
                string settingValue = query.Substring(query.IndexOf("=") + 1);
                ruleBook.addDefaultBlockedMime(settingValue);
            }

            //
            //
            // set the profile times
            //
            //
            if (Link_rule.UrlPattern.ToLower().Contains("special.cydeto.com/settimedprofile"))
            {
                // Timed-profile rules are collected in the caller's list rather than applied here,
                // so they run only after all filter rules exist.
                Wellavio.StoredLog.a("LoGPO0006", "Processing Rule To set Profile Times: $1", eval_lu.Info, this.eval_m(), true, 0, this.eval_f(), Link_rule.UrlPattern);

                //
                // Add this to a memeber we will deal with them at the end once we know we have all the filter rules which the profile require
                //
                tempSpecialRulesShouldNotTouchTheOneGlobal.Add(Link_rule);

            }

            if (Link_rule.UrlPattern.ToLower().Contains("special.cydeto.com/dontaddgoogle"))
            {
                // This flips the method's return value to false for the caller.
                doNotAddToRuleMap = false;
            }

            // Both spellings of the marker are accepted.
            if (Link_rule.UrlPattern.ToLower().Contains("special.cydeto.com/lowleveopen") || Link_rule.UrlPattern.ToLower().Contains("special.cydeto.com/lowlevelopen"))
            {
                // The query is split on "=", so a value that itself holds "=" gives more than two
                // parts and is rejected below.
                string query = Link_rule.UrlPattern.Substring(Link_rule.UrlPattern.IndexOf("?") + 1);

                //
                // spliting by var name and value
                //
                string[] queryParts = query.Split(new char[] {
					'='
				});
                //
                // Error if value separator = is not exists
                //
                if (queryParts.Length != 2)
                {
                    Wellavio.StoredLog.a("LoGPO0007", "Problem understanding this special: $1", eval_lu.Info, this.eval_m(), true, 0, this.eval_f(), Link_rule.UrlPattern);
                }
                else
                {
                    //
                    // checking if domain is included to the process
                    //
                    if (queryParts[0].ToLower() == "domain")
                    {
                        //
                        // checking if we got pure ip and if we did treat it like it
                        //
                        if (System.Text.RegularExpressions.Regex.Match(queryParts[1], "^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$").Success)
                        {
                            Wellavio.StoredLog.a("LoGPO0008", "Low level opening ip: $1", eval_lu.Info, this.eval_m(), this.eval_f(), queryParts[1]);
                            ruleBook.IPToLowLevelOpenExplicitList.Add(queryParts[1].ToLower());
                        }
                        else
                        {
                            Wellavio.StoredLog.a("LoGPO0009", "Low level opening domain: $1", eval_lu.Info, this.eval_m(), this.eval_f(), queryParts[1]);
                            ruleBook.DomainsToLowLevelOpen.Add(queryParts[1].ToLower());
                        }
                    }
                    else if (queryParts[0].ToLower() == "exe")
                    {

                        Wellavio.StoredLog.a("LoGPO000a", "Low level opening exe: $1", eval_lu.Info, this.eval_m(), this.eval_f(), queryParts[1]);

                        // Values are lowercased before they are stored, so lookups against these
                        // sets must lowercase as well.
                        ruleBook.ExeToLowLevelOpen.Add(queryParts[1].ToLower());

                    }
                    else if (queryParts[0].ToLower() == "ip")
                    {
                        Wellavio.StoredLog.a("LoGPO000b", "Low level opening ip: $1", eval_lu.Info, this.eval_m(), this.eval_f(), queryParts[1]);
                        ruleBook.IPToLowLevelOpenExplicitList.Add(queryParts[1].ToLower());
                    }
                    else
                    {
                        Wellavio.StoredLog.a("LoGPO000c", "Problem understanding key in this special: $1", eval_lu.Info, this.eval_m(), true, 0, this.eval_f(), Link_rule.UrlPattern);
                    }
                }
            }

            //
            //
            //
            if (Link_rule.UrlPattern.ToLower().Contains("special.cydeto.com/lowlevelclose"))
            {
                // Closing accepts only the exe and ip keys; a domain key reaches the "problem
                // understanding key" log.
                string query = Link_rule.UrlPattern.Substring(Link_rule.UrlPattern.IndexOf("?") + 1);
                string[] queryParts = query.Split(new char[] {
					'='
				});
                if (queryParts.Length != 2)
                {
                    Wellavio.StoredLog.a("LoGPO000d", "Problem understanding this special: $1", eval_lu.Info, this.eval_m(), true, 0, this.eval_f(), Link_rule.UrlPattern);
                }
                else
                {
                    if (queryParts[0].ToLower() == "exe")
                    {
                        Wellavio.StoredLog.a("LoGPO000e", "Low level closing exe: $1", eval_lu.Info, this.eval_m(), this.eval_f(), queryParts[1]);
                        ruleBook.ExeToLowLevelClose.Add(queryParts[1].ToLower());
                    }
                    else if (queryParts[0].ToLower() == "ip")
                    {
                        Wellavio.StoredLog.a("LoGPO000f", "Low level closing ip: $1", eval_lu.Info, this.eval_m(), this.eval_f(), queryParts[1]);
                        ruleBook.IPToLowLevelClose.Add(queryParts[1].ToLower());
                    }
                    else
                    {
                        Wellavio.StoredLog.a("LoGPO0010", "Problem understanding key in this special: $1", eval_lu.Info, this.eval_m(), true, 0, this.eval_f(), Link_rule.UrlPattern);
                    }
                }
            }

            //
            // doing the rang add
            //
            if (Link_rule.UrlPattern.ToLower().Contains("special.cydeto.com/rangedlowlevelopen"))
            {
                // The query is read as key=value pairs split on "&"; keys are compared
                // case-insensitively and a repeated key keeps its last value.
                string query = Link_rule.UrlPattern.Substring(Link_rule.UrlPattern.IndexOf("?") + 1);

                MatchCollection params2 = Regex.Matches(query, "(?<key>[^?^=^\\s^&]+)\\s*=\\s*(?<value>[^&]*)");

                string mask = "";
                string fromIp = "";
                string toIp = "";

                //
                // parsing query string params
                //
                foreach (Match param in params2)
                {
                    string key = param.Groups["key"].Value;
                    string value = param.Groups["value"].Value;
                    if (key.ToLower().Equals("mask"))
                    {
                        mask = value;
                    }
                    if (key.ToLower().Equals("from"))
                    {
                        fromIp = value;
                    }
                    if (key.ToLower().Equals("to"))
                    {
                        toIp = value;
                    }
                }

                // All three of mask, from and to are required; if any is missing the rule is
                // logged and ignored.
                if (!mask.Equals("") && !toIp.Equals("") && !fromIp.Equals(""))
                {
                    try
                    {
                        // Non-numeric from or to throws here, and the empty catch below drops the
                        // whole range silently.
                        int startIpNumeric = System.Convert.ToInt32(fromIp);
                        int endIpNumeric = System.Convert.ToInt32(toIp);
                       
                        //
                        // adding "." to mask scope to avoid eror later..
                        //
                        if (mask.Split(new char[] {
					        '.'
				        }).Length < 4 && (!mask.EndsWith(".")))
                        {
                            mask = mask + ".";
                        }

                        //
                        // building the range
                        //
                        for (int i = startIpNumeric; i <= endIpNumeric && i < 256; i++)
                        {
                            // The loop stops at "to" or at 255, whichever comes first: from=250,
                            // to=300 yields .250 through .255, and from greater than to yields
                            // nothing.
                            string ipForRange = mask + i;
                            IPAddress parsedIp;

                            // Each candidate must parse as an IP address; a bad mask makes every
                            // candidate fail and only logs.
                            if (IPAddress.TryParse(ipForRange, out parsedIp))
                            {
                                Wellavio.StoredLog.a("LoGPO0012", "Low level opening from range ip: $1", eval_lu.Info, this.eval_m(), this.eval_f(), "Mask:" + mask + " start:" + fromIp + "  end:" + toIp + "  IP:" + ipForRange);
                                ruleBook.IPToLowLevelOpenExplicitList.Add(ipForRange.ToLower());
                            }
                            else
                            {
                                Wellavio.StoredLog.a("LoGPO0013", "Low level opening from range ip is invalid so ignoring: $1", eval_lu.Info, this.eval_m(), this.eval_f(), "Mask:" + mask + " start:" + fromIp + "  end:" + toIp + "  IP:" + ipForRange);

                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        
                    }

                }
                else
                {
                
                    Wellavio.StoredLog.a("LoGPO0011", "Low level opening from range rule is invalid so ignoring: $1", eval_lu.Info, this.eval_m(), this.eval_f(), "Mask:" + mask + " start:" + fromIp + "  end:" + toIp);
                }


            }

            if (Link_rule.UrlPattern.ToLower().Contains("special.cydeto.com/stripws"))
            {

                // Sets a static flag that eval_a(FilterLoginResponse) clears before rebuilding, so
                // it reflects only the current rule set.
                eval_ne.eval_d = true;

            }

            if (Link_rule.UrlPattern.ToLower().Contains("special.cydeto.com/unlockhardwiredlowlevelclose"))
            {
                string query = "";

                // The whole pattern is lowercased before parsing, so both keys and values are
                // lowercase, matching how the close sets were filled.
                int pos = Link_rule.UrlPattern.ToLower().IndexOf('?');
                if (pos != -1)
                {
                    // A "?" at the very end gives an empty query, so neither parameter is found
                    // and nothing is unlocked.
                    if (pos < Link_rule.UrlPattern.Length - 1)
                    {
                        query = Link_rule.UrlPattern.ToLower().Substring(pos + 1);
                    }
                    else
                    {
                        query = String.Empty;
                    }

                    NameValueCollection parameters = HttpUtility.ParseQueryString(query);

                if (parameters["ip"] != null)
                {
                    
                    // Convert the cleaned string using the comma as the separator
                    string[] ptemp = parameters["ip"].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
					
					// The ip parameter is a comma list with empty entries dropped; only entries
					// that parse as IP addresses are removed from the close set.
					List<string> ipsToREmove = new List<string>();
					
                    foreach (string pe in ptemp)
                    {
                        IPAddress parsedIp;

                        if (System.Net.IPAddress.TryParse(pe, out parsedIp))
                        {
                            ipsToREmove.Add(pe);
                            Wellavio.StoredLog.a("LoGPO0014", "Low level unlocking hardwired ip: $1", eval_lu.Info, this.eval_m(), this.eval_f(), pe);
                        }
                        else
                        {
                            Wellavio.StoredLog.a("LoGPO0015", "Skipping ip address unlock low level. Inappropriate IP: $1", eval_lu.Info, this.eval_m(), true, 0, this.eval_f(), pe);

                        }

                    }
					
					ruleBook.IPToLowLevelClose.ExceptWith(ipsToREmove);
                }

                if (parameters["process"] != null)
                {
                    Wellavio.StoredLog.a("LoGPO0016", "Low level unlocking hardwired processes: $1", eval_lu.Info, this.eval_m(), this.eval_f(), parameters["process"]);
				
                    // Convert the cleaned string using the comma as the separator
                    string[] ptemp2 = parameters["process"].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
					
					// Process names are removed without any format check, again by exact lowercase
					// match.
					ruleBook.ExeToLowLevelClose.ExceptWith(ptemp2);
                }
				
                }
            }
        }
        catch (System.Exception vx)
        {
            // Any failure in the special handling is logged along with the pattern, and the method
            // still returns its flag.
            Wellavio.StoredLog.a("LoGPO0017", "Exception while processing special rule $2: $1", eval_lu.Info, this.eval_m(), true, 0, this.eval_f(), vx.Message, Link_rule.UrlPattern);

        }

        // The return is true unless a "dontaddgoogle" pattern was seen.
        return doNotAddToRuleMap;
    }

    //
    //
    //
    public void eval_e(Wellavio.FilterLoginResponse Login_response)
    {
        // Accepts only a full successful response; a failed or delta response throws at once and
        // is logged under LoGSR0002.
        try
        {
            System.Collections.Generic.List<string> userNames;

            if (Login_response.Result != "Success")
            {
                throw new System.Exception("Attempt to process unsuccessful login response.");
            }
            if (Login_response.Delta)
            {
                throw new System.Exception("Delta response not supported here.");
            }
            // Initialized before the cloud update runs below.
            metaDictionaries.init();
            string userName = this.eval_f();
            
            userNames = new System.Collections.Generic.List<string>
            {
                userName
            };

            // The static cloud update takes the shared lock and may wait up to 100 seconds for it
            // before syncing sites and users.
            eval_a(userNames);

        }
        catch (System.Exception ex)
        {
            Wellavio.StoredLog.a("LoGSR0002", "Exception: $1", eval_lu.Info, this.eval_m(), true, 0, this.eval_f(), ex.Message);
        }
    }

    //
    //
    //
    public void eval_f(Wellavio.FilterLoginResponse Login_response)
    {
      // Hands the response's user info together with this instance's user to the two-argument
      // static eval_a.
      eval_a(Login_response.UserInfo, this.a);
    }

    //
    //
    //
    public void eval_a(Wellavio.FilterLoginResponse Login_response)
    {
        // Kept only for the log message in the catch.
        System.Exception caughtException = null;
        try
        {
            // The steps below run in a fixed order; an exception at any step skips the rest,
            // including the active-user registration at the end.
            Wellavio.StoredLog.a("LoIMR0000", "Implementing login response for user.", eval_lu.Info, this.eval_m(), eval_f());

            // Records the time of this update on the user before anything else runs.
            eval_q();
            System.DateTime now = System.DateTime.Now;
            // Passes a time twenty minutes from now to eval_hb.eval_a.
            eval_hb.eval_a(now.AddMinutes(20.0));

           //
           // erase previous login rules since we got new ones
           //
           eval_ne.eval_d = false;

           // The flag selects the cloud-tracking path through eval_e or a rule book rebuilt from
           // the response by eval_b.
           if (eval_r0.eval_l())
           {
             this.eval_e(Login_response);
           }
           else
           {
             //
             // building the rules book...
             this.a.mRules = this.eval_b(Login_response);
           }

           // Runs after the rules are in place and before the per-user steps.
           eval_sv.eval_a();

            eval_f(Login_response);
            eval_d(Login_response);
            // The same flag decides where eval_a(bool, User) reads its special category rules:
            // from eval_e9 for the cloud path, or from mRules.
            this.eval_b(eval_r0.eval_l());
            scraperCheckConfig.init();
            metaDictionaries.init();
            // Registering the user as active comes last, so a user only becomes active after its
            // rules are applied.
            eval_r();
        }
        catch (System.Exception ex)
        {
            caughtException = ex;
            Wellavio.StoredLog.a("LoIMR0001", "Exception: $1", eval_lu.Info, this.eval_m(), true, 0, eval_f(), caughtException.Message);
        }
    }

    //
    //
    //
    public static Wellavio.LinkRule eval_a(Wellavio.FilterUserInfoResponse userinfo)
    {
        // Builds the default hard-coded rule for a user; the empty pattern and priority 0 stand
        // unless a branch below changes them.
        Wellavio.LinkRule linkRule = new Wellavio.LinkRule();

        linkRule.UrlPattern = "";
	
        linkRule.Priority = 0;

        linkRule.sourceOfRule = eval_fy.GlobalHardCoded;

        // A login equal to eval_ne.eval_e gets MiningOpenButNoBot whatever its list mode is.
        if (userinfo.Login.Equals(eval_ne.eval_e))
        {
            linkRule.UrlPattern = "";

            linkRule.UrlMainClassification = eval_y4.MiningOpenButNoBot;
            linkRule.Priority = 0;
        }
        else
        {
            // List "0" closes everything and turns every content check off.
            if (userinfo.ActiveList == "0")
            {
                //
                // closed list
                //
                linkRule.UrlMainClassification = eval_y4.XC_CLOSED; 
                linkRule.Images = false;
                linkRule.Video = false;
                linkRule.Flash = false;
                linkRule.Text = false;
                linkRule.EmbeddedPictures = false;
                linkRule.BadTextInParagraph = false;
                linkRule.BadTextInPage = false;
                linkRule.URLFiltering = false;
            }
            else if (userinfo.ActiveList == "1" || userinfo.ActiveList == "4" || userinfo.ActiveList == "5")
            {
                // Modes "1", "4" and "5" all map to the same Ok classification.
                linkRule.UrlMainClassification = eval_y4.Ok;
            }
            else if (userinfo.ActiveList == "2")
            {
                // limited list
                linkRule.UrlMainClassification = eval_y4.JsAndExplicitFlash;
            }
            else if (userinfo.ActiveList == "3")
            {
                //
                // Mining list
                //
                linkRule.UrlMainClassification = eval_y4.XC_CLOSED;
                // Mode "3" keeps the closed classification but allows images, text and Flash, and
                // turns on categorization and skinning.
                linkRule.Images = true;
                linkRule.Video = false;
                linkRule.Text = true;
                linkRule.Flash = true;
                // An administration value of "ISR" turns Flash back off in mode "3".
                if (userinfo.Administration == "ISR")
                {
                    linkRule.Flash = false;
                }

                linkRule.EmbeddedPictures = false;
                linkRule.BadTextInParagraph = false;
                linkRule.URLFiltering = false; 
                linkRule.Categorization = true;
                linkRule.Skinning = true;
            }
            else
            {
                // Any other mode, including null or the empty string, throws, and the caller
                // handles the exception.
                throw new System.Exception(" Got unknown user main mode from N3 site: " + userinfo.ActiveList);
            }

        }
        return linkRule;
    }


    public Wellavio.LinkRule eval_h(Wellavio.FilterLoginResponse LoginResponse)
    {
        // Passes the response's user info to the static builder.
        return eval_jc.eval_a(LoginResponse.UserInfo);
    }

    //
    //
    //
    public static void eval_a(System.Collections.Generic.List<string> UserNamesThatWantTracking)
    {
        // Passed to RemoveUserFromActives for every user the server says to forget.
        string removalReason = "";
        Wellavio.CloudUpdateResponse CloudResponse;
        Wellavio.CloudUpdateRequest CloudRequest;

        int j = 0;

        bool loc = false;


        if (eval_jc.updateLock == null)
        {
            eval_jc.updateLock = new object();
            Wellavio.StoredLog.a("StRPW0005", "Generating new Lock Object: $0", eval_lu.Info, -1, true, 0,"");
        }

        // Waits up to 100000 ms (100 s) for the lock; on timeout the update is skipped with only a
        // log entry.
        loc = System.Threading.Monitor.TryEnter(eval_jc.updateLock, 100000);

        if (false == loc)
        {
            Wellavio.StoredLog.a("StRPW0006", "HUH?? How did I fail to get the lock: $0", eval_lu.Info, -1, true, 0,"");
            return;
        }

        try
        {
            CloudRequest = new Wellavio.CloudUpdateRequest();

            // The request carries the filter id, while the two cross-check lists are sent empty.
            CloudRequest.FilterId = eval_r0.eval_d();

            CloudRequest.SitesIHaveNowForDebugCrossCheck = new System.Collections.Generic.List<int>();

            CloudRequest.UsersIHaveNowForDebugCrossCheck = new System.Collections.Generic.List<int>();
            // This is the caller's own list object, so the names appended below also show up in
            // the caller's list.
            CloudRequest.UsersToStartTrackingByName = UserNamesThatWantTracking;

            System.Collections.Generic.List<string>.Enumerator enumerator = eval_r0.eval_h().GetEnumerator();

            while (enumerator.MoveNext())
            {
                string userName = enumerator.Current;
                // Names from eval_r0.eval_h() are added after the caller's names, so both sets are
                // tracked in one request.
                CloudRequest.UsersToStartTrackingByName.Add(userName);
            }

            CloudRequest.UsersToStopTracking = new System.Collections.Generic.List<int>();

            // A null reply from the static eval_a goes to the failure branch further down.
            CloudResponse = eval_jc.eval_a(CloudRequest);

            if (CloudResponse != null && CloudResponse.Success)
            {
                //
                // Setting the version from server. This will be the version we will 
                // call for updates with (diff)
                //
                eval_r0.eval_b(CloudResponse.FilterId);

                //call the filter info storing..
                if (eval_r0.eval_k())
                {
                    // Filter info is persisted as "filterInfo.dat" only when eval_r0.eval_k() is
                    // true.
                    eval_dh.eval_a(new eval_nv(Wellavio.storageItemActions.updateStorageItem, eval_r0.eval_c(), typeof(Wellavio.filterInfo), "filterInfo.dat", "filterInfo"));
                }

                System.Collections.Generic.List<Wellavio.FilterSite>.Enumerator siteEnumerator = CloudResponse.UpdatedSites.GetEnumerator();

                while (siteEnumerator.MoveNext())
                {
                    Wellavio.FilterSite filterSite = siteEnumerator.Current;

                    try
                    {

                        // Each site is applied in its own try, so one bad site is logged with its
                        // id and the rest still apply.
                        eval_r0.eval_a(filterSite);
                   
                        if (eval_r0.eval_k())
                        {

                            // Stored under "<SiteID>.dat" in the site store, for example "42.dat".
                            eval_nv siteStoreItem = new eval_nv(Wellavio.storageItemActions.updateStorageItem, filterSite, typeof(Wellavio.FilterSite), filterSite.SiteID + ".dat", "siteStore");
                            eval_dh.eval_a(siteStoreItem);
                        }

                    }
                    catch(Exception ex)
                    {
                        Wellavio.StoredLog.a("StRPW0007", "Error: $0 $1", eval_lu.Info, -1, true, 0, "" + filterSite.SiteID, ex.Message);
                    }


                }

              try
                {

                    removalReason = "Redis said to remove";

  				  // Users to forget are processed before sites to forget, all inside one try; if
  				  // that list is null, site forgetting is skipped too and the error is logged
  				  // under StRPW0009.
  				  System.Collections.Generic.List<int>.Enumerator userIdEnumerator = CloudResponse.UsersToForget.GetEnumerator();

					while (userIdEnumerator.MoveNext())
					{
					    int userId = userIdEnumerator.Current;

					    try
					    {
						    // A user id with no known name skips removal from the actives but
						    // still has its stored file removed below.
						    string userName = eval_r0.eval_a(userId);

						    //remove the users that need to be forgotton
						    if(userName != null)
						    {

							    Wellavio.User user = Wellavio.User.GetActiveUser(userName);

								Wellavio.User.RemoveUserFromActives(userName, removalReason);

								// The user is removed from the actives by name; the lookup at 1172
								// runs first so that its id can still be dropped from
								// eval_r0.eval_b().
								eval_r0.eval_a(userName);

								if(user != null &&  eval_r0.eval_b().Contains(user.WellavioUserID))
								{
									eval_r0.eval_b().Remove(user.WellavioUserID);
								}
						    }

						    if (eval_r0.eval_k())
						    {
								//remove user from storage as well (if existed)
								eval_nv userRemoveItem = new eval_nv(Wellavio.storageItemActions.removeItemFromStorage, null, typeof(Wellavio.FilterUser), userId + ".dat", "userStore");
								// Storage removal runs whenever eval_r0.eval_k() is true, whether
								// or not the user was known; errors per user are swallowed.
								eval_dh.eval_a(userRemoveItem);
						    }

					    }
					    catch(Exception)
					    {

					    }
					}

					System.Collections.Generic.List<int>.Enumerator siteIdEnumerator = CloudResponse.SitesToForget.GetEnumerator();

					while (siteIdEnumerator.MoveNext())
					{
					    int siteId = siteIdEnumerator.Current;

					    try
					    {
						    //remove the rules of the sites that need to be forgotton

						    if(eval_r0.eval_f().ContainsKey(siteId))
						    {
					            // Each pattern linked to the site is asked for the rule index it
					            // holds for that site.
					            System.Collections.Generic.HashSet<eval_mr>.Enumerator patternEnumerator = eval_r0.eval_f()[siteId].GetEnumerator();

								while (patternEnumerator.MoveNext())
								{
					                eval_mr pattern = patternEnumerator.Current;

									// A negative index means the pattern holds no rule for the
									// site, which is only logged.
									int ruleIndex = pattern.eval_b(siteId);

									if (ruleIndex >= 0)
									{
										// The rule at that index is cleared by passing the empty
										// string.
										pattern.eval_a("", siteId, ruleIndex);
									}
									else
									{
										Wellavio.StoredLog.a("StRPW0008", "huh no rule to remove???: $0", eval_lu.Info, -1, true, 0,"" + siteId + " " + ruleIndex);

									}
								}
						    }

   						    if (eval_r0.eval_k())
						    {
								//remove site from storage as well (if existed)
								eval_nv siteRemoveItem = new eval_nv(Wellavio.storageItemActions.removeItemFromStorage, null, typeof(Wellavio.FilterSite), siteId + ".dat", "siteStore");
								// The site's stored file is removed even when no patterns were
								// linked to it.
								eval_dh.eval_a(siteRemoveItem);

						    }


					    }
					    catch(Exception)
					    {

					    }
					}

                }
                catch (Exception ex)
                {
  					Wellavio.StoredLog.a("StRPW0009", "Error: $0", eval_lu.Info, -1, true, 0, ex.Message);

                }

                // User updates run after the forget steps even if those failed, since the forget
                // block catches its own errors.
                System.Collections.Generic.List<Wellavio.FilterUser>.Enumerator userEnumerator = CloudResponse.UsersToUpdate.GetEnumerator();

                while (true)
                {

                    if (false == userEnumerator.MoveNext())
                    {
                        break;
                    }

                    Wellavio.FilterUser filterUser = userEnumerator.Current;

                    j = 0;

                    try
                    {
                        // Each user is applied and then stored in its own try, so one failing user
                        // does not stop the rest.
                        eval_pn.eval_a(filterUser);

                        //
                        // call the user storage code
                        //
                        if (eval_r0.eval_k())
                        {

                            // Stored under "<UserID>.dat" in the user store, taking the id from
                            // UserInfo.
                            eval_nv userStoreItem = new eval_nv(Wellavio.storageItemActions.updateStorageItem, filterUser, typeof(Wellavio.FilterUser), filterUser.UserInfo.UserID + ".dat", "userStore");
                            eval_dh.eval_a(userStoreItem);

                        }

                        j = 1;

                    }
                    catch(Exception ex1)
                    {
                  		Wellavio.StoredLog.a("StRPW0011", "Error: $0 $1", eval_lu.Info, j, true, 0, "" + j + "", ex1.Message);

                    }


                }
                

            }
            else
            {
                // Covers both a null reply and a reply that reports no success.
                Wellavio.StoredLog.a("StRPW0013", "Error: $0 $1", eval_lu.Info, -1, true, 0, "", CloudResponse != null ? CloudResponse.ErrorDescription : "No response from server");
            }
            
            // Called while still holding the lock, on both the success and the failure path.
            eval_e9.eval_b();




        }
        finally
        {
            // loc is always true here, since a failed TryEnter returned earlier, so the lock is
            // always released.
            if (loc)
            {
                System.Threading.Monitor.Exit(eval_jc.updateLock);

            }

        }


    }

    //
    //
    //
    public Wellavio.ServiceUploadLogResponse eval_s()
    {
        // Uploads the shared log file under the upload key and returns the server's reply, or
        // null.
        try
        {
            Wellavio.ServiceUploadLogRequest serviceUploadLogRequest = new Wellavio.ServiceUploadLogRequest();

            serviceUploadLogRequest.UserID = this.eval_m();
            // The request is sent with TestDB false.
            serviceUploadLogRequest.TestDB = false;

            System.IO.MemoryStream input;
            serviceUploadLogRequest.TimeStamp = System.DateTime.Now;

            string logPath;

            logPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\cydeTo\welnoriaTestLog.log";

            if (File.Exists(logPath))
            {
                // Size in whole megabytes by integer division: 157,286,400 bytes gives 150 and is
                // refused, while 157,286,399 bytes gives 149 and is sent.
                long fileSizeMBytes = new System.IO.FileInfo(logPath).Length / (1024 * 1024);

                if (fileSizeMBytes >= 150)
                {
                    Wellavio.StoredLog.a("loDUT0000", "File is too big to upload", eval_lu.Info, this.eval_m(), true, 0, this.eval_f() + " " + fileSizeMBytes + " MB");
                    return null;
                }

                // The whole file is read into memory as one string inside the request.
                serviceUploadLogRequest.LogContents = File.ReadAllText(logPath);

				 //
				 // encrypt
				 //
				 string uploadKey = "UPLOAD_KEY_PLACEHOLDER";
				 // The upload key is built by two replacements in sequence, so the first
				 // replacement's output feeds the second.
				 uploadKey = uploadKey.Replace("xa", "n").Replace("mm", "h");
				 input = new System.IO.MemoryStream();

				 DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Wellavio.ServiceUploadLogRequest));
				 serializer.WriteObject(input, serviceUploadLogRequest);
				 input.Position = 0L;

				 MemoryStream inputStream = Module1.eval_a(input, uploadKey);

				 // Sent through b, so a connection failure yields a null stream here.
				 Stream outputStreamOrException = this.b("http://backoffice.filterservice.example/nativusawebservices1/usermanagement.svc/UploadLog", inputStream);

				 //decrypt
				 MemoryStream outputStreamContent = Module1.eval_b(outputStreamOrException, uploadKey);

				 //
				 // Read from json and deserialize
				 Wellavio.ServiceUploadLogResponse uploadResponse = null;
				 // The reply is decoded with the upload key and then deserialized into the upload
				 // response.
				 uploadResponse = (Wellavio.ServiceUploadLogResponse)new DataContractJsonSerializer(typeof(Wellavio.ServiceUploadLogResponse)).ReadObject(outputStreamContent);

                return uploadResponse;
            }
            else
            {
                Wellavio.StoredLog.a("loDUT0001", "Weird it can't find the log to upload", eval_lu.Info, this.eval_m(), true, 0, this.eval_f());
                return null;
            }
        }
        catch (Exception ex)
        {
            Wellavio.StoredLog.a("loDUT0002", "Exception while uploading traffic log: $1", eval_lu.Info, this.eval_m(), true, 0, eval_f(), ex.Message);
        }
        return null;
    }

    ///
    ///
    /// 
    public int eval_m()
    {
        // Returns 0 when no user is set, and the log calls use that value as their user id.
        Wellavio.User user = this.a;
        if (user == null)
        {
            return 0;
        }
        return user.WellavioUserID;
    }

    ///
    ///
    /// 
    public string eval_f()
    {
        // Returns the empty string when no user is set; nearly every log call uses this as its
        // user name.
        Wellavio.User user = this.a;
        if (user == null)
        {
            return "";
        }
        return user.UserName;
    }

    //
    //
    //
    public void eval_t()
    {
        //
        // loop checking every once in a while if we need to update links
        // with server - GUI will handle the state
        //

        int sleepTime = 0;
        // Any exception ends the loop and the thread; the failure is logged and nothing restarts
        // the loop.
        try
        {
            bool doBreakFlag = true;
            while (doBreakFlag == true)
            {
                // The loop stops once settings storage returns the empty string for this user
                // name, except for the user named eval_ne.eval_e, which never stops this way.
                if (Wellavio.SettingStorage.eval_b(this.a.UserName) == "" && this.a.UserName != eval_ne.eval_e)
                {
                    // breaking if not in any user storage any longer...
                     Wellavio.StoredLog.a("LoLOO0000", "Stopping updates of site list for unused Wellavio user.", eval_lu.Info, this.eval_m(), this.eval_f());
                       // Settings storage is called once before the loop stops.
                       Wellavio.SettingStorage.eval_a();

                        break;
                }

                eval_a9 state = this.a.state;
                // A failed state skips the refresh but the loop keeps sleeping, so refreshes
                // resume only after something else sets the state back.
                if (state == eval_a9.SiteListLastUpdateSucceeded || state == eval_a9.SitesListNeedsUpdate)
                {
                    Wellavio.StoredLog.a("LoLOO0001", "Time to refresh site list.", eval_lu.Info, this.eval_m(), this.eval_f());
                    this.eval_o();

                    
                }
                 // The sleep is UpdatePeriod in milliseconds with a floor of 15 s: 5000 becomes
                 // 15000, while 60000 stays 60000.
                 sleepTime = this.a.UpdatePeriod;
                if (sleepTime < 15000)
                {
                    sleepTime = 15000;
                }
            
                Thread.Sleep(sleepTime);
            }
        }
        catch (System.Exception ex)
        {
            Wellavio.StoredLog.a("LoLOO0002", "Exception: $1", eval_lu.Info, this.eval_m(), true, 0, eval_f(), ex.Message);
        }
        return ;
    }


    //
    //
    //
    public void eval_n()
    {
        try
        {
        }
        catch (Exception ex)
        {
            Wellavio.StoredLog.a("LoOUT0000", "Exception: $1", eval_lu.Info, this.eval_m(), true, 0, eval_f(), ex.Message);
        }
    }



    /// <summary>
    /// Returns true when the first version is not newer than the second, comparing dot-separated
    /// integers from left to right.
    /// </summary>
    public static bool eval_a(string firstVersion, string secondVersion)
    {
        try
        {
            // Both versions are split on dots and each part goes through Convert.ToInt32, so a
            // non-numeric part throws and the result is false.
            string[] firstParts = firstVersion.Split(new char[] { '.' });
            List<int> list = new List<int>();
            for (int i = 0; i < firstParts.Length; i++)
            {
                string s = firstParts[i];
                list.Add(Convert.ToInt32(s));
            }
            string[] secondParts = secondVersion.Split(new char[] { '.' });
            List<int> list2 = new List<int>();
            for (int i = 0; i < secondParts.Length; i++)
            {
                string s2 = secondParts[i];
                list2.Add(Convert.ToInt32(s2));
            }

            // "1.2.9" against "1.3.0" returns true at 2<3, and "2.0" against "1.9" returns false;
            // equal versions and "1.2" against "1.2.1" return true.
            for (int j = 0; j < list.Count; j++)
            {
                // Indexing runs over the first version's parts, so "1.2.1" against "1.2" throws on
                // the third part and the catch returns false.
                if (list[j] < list2[j])
                {
                    return true;
                }
                if (list[j] > list2[j])
                {
                    return false;
                }
            }
            return true;
        }
        catch (Exception ex)
        {
            Wellavio.StoredLog.a("LoVER0000", "Exception: $0", eval_lu.Debug, 0, true, 0, ex.Message);
        }
        return false;
    }

    //
    //
    //
    public string eval_b(Wellavio.User requestingUser)
    {
        string result;
        try
        {
            // A manual refresh always asks for a full request, whatever the current state is.
            Wellavio.FilterLoginRequest request = this.eval_a(true, false);
            Wellavio.FilterLoginResponse filterLoginResponse = this.eval_a(request);

            // The success branch matches eval_o's, and it also builds a message in the requesting
            // user's language.
            if (filterLoginResponse != null && filterLoginResponse.Result == "Success")
            {
                this.eval_a(filterLoginResponse);
                this.eval_c(filterLoginResponse);
                this.a.state = eval_a9.SiteListLastUpdateSucceeded;
                this.a.ReasonForFailedLogin = filterLoginResponse.Error;

                result = requestingUser.SayInUserLanguage(new Wellavio.FilterMultilingualText(new string[] {
					"en: Successfully refreshed site list for Wellavio user ",
					"fr: Liste des sites avec succès rechargé pour l'utilisateur Wellavio ",
					"עב: רועננה בהצלחה רשימת האתרים של משתמש נתיב "
				})) + this.a.UserName;
            }
            else
            {
                string text = "";
                // Unlike eval_o, a null reply is handled here: it skips the error logging and goes
                // straight to the failure message.
                if (filterLoginResponse != null && filterLoginResponse.Error.en == "Error while processing request")
                {
                    string errorText;
                    if (filterLoginResponse.Error.tc == "")
                    {
                        errorText = filterLoginResponse.Error.en;
                    }
                    else
                    {
                        errorText = filterLoginResponse.Error.tc;
                    }
                    text = errorText;

                    Wellavio.StoredLog.a("LoFSR0000", "Login error: $1", eval_lu.Info, this.eval_m(), true, 0, this.eval_f(), text);

                    string refreshErrorText;
                    if (filterLoginResponse.Error.tc == "")
                    {
                        refreshErrorText = filterLoginResponse.Error.en;
                    }
                    else
                    {
                        refreshErrorText = filterLoginResponse.Error.tc;
                    }
                    text = refreshErrorText;
                    // The same error is logged again under the requesting user's id, with both
                    // user names.
                    Wellavio.StoredLog.a("LoFSR0001", "While refreshing user $1, Login error: $2", eval_lu.Info, requestingUser.WellavioUserID, true, 0, requestingUser.UserName, this.eval_f(), text);


                }
                else if (filterLoginResponse != null)
                {
                    string errorText;
                    if (filterLoginResponse.Error.tc == "")
                    {
                        errorText = filterLoginResponse.Error.en;
                    }
                    else
                    {
                        errorText = filterLoginResponse.Error.tc;
                    }
                    text = errorText;
                    Wellavio.StoredLog.a("LoFSR0002", "Login error: $1", eval_lu.Info, this.eval_m(), this.eval_f(), text);

                }
                // The same exact-text checks as in eval_o decide when eval_p runs.
                if (filterLoginResponse != null && ("Login failed. Wrong user name or password." == filterLoginResponse.Error.en || "Login failed. User is not active. Call support to activate." == filterLoginResponse.Error.en))
                {
                    this.eval_p();
                }
                // The state is marked failed even on a null reply, but the failure reason is only
                // replaced when a reply exists.
                this.a.state = eval_a9.SiteListLastUpdateFailed;
                if (filterLoginResponse != null)
                {
                    this.a.ReasonForFailedLogin = filterLoginResponse.Error;
                }
                
                result = requestingUser.SayInUserLanguage(new Wellavio.FilterMultilingualText(new string[] {
							"en: Failed to refresh site list for Wellavio user ",
                            "fr: Impossible de recharger la liste des sites pour l'utilisateur Wellavio ",
							"עב: נכשל רענון רשימת האתרים של משתמש נתיב "
						})) + this.a.UserName;
            }
        }
        catch (Exception ex)
        {
            Wellavio.FilterMultilingualText failedText = new Wellavio.FilterMultilingualText(new string[] {
							"en: Failed to refresh site list for Wellavio user ",
                            "fr: Impossible de recharger la liste des sites pour l'utilisateur Wellavio ",
							"עב: נכשל רענון רשימת האתרים של משתמש נתיב "
						});
            Wellavio.StoredLog.a("LoFSR0003", "Failed to refresh site list.", eval_lu.Info, this.eval_m(), true, 0, this.eval_f());
            Wellavio.StoredLog.a("LoFSR0004", "Failed to refresh site list for Wellavio user: $1", eval_lu.Info, requestingUser.WellavioUserID, true, 0, requestingUser.UserName, this.eval_f());
            // The exception text is appended after the user name, separated by "::".
            result = requestingUser.SayInUserLanguage(failedText) + this.a.UserName + ":: " + ex.Message;
        }
        return result;
    }

    //
    //
    //
    public static string eval_a(Wellavio.User requestingUser)
    {

        string result;
        try
        {
            string report = "";
            // A copy of the map's keys is iterated, so the map may change while users are being
            // refreshed.
            using (System.Collections.Generic.List<string>.Enumerator enumerator = new System.Collections.Generic.List<string>(Wellavio.SettingStorage.eval_e().WellavioUserMap.Keys).GetEnumerator())
            {
                while (enumerator.MoveNext())
            {

                string current = enumerator.Current;
                // The empty name and the eval_ne.eval_e user are skipped, as are names with no
                // active user.
                if (!(current == "") && !(current == eval_ne.eval_e))
                {
                    Wellavio.User user2 = Wellavio.User.GetActiveUser(current);
                    if (user2 == null)
                    {
                        continue;
                    }
                    // A user with no login agent gets a "restart recommended" line in place of a
                    // refresh.
                    if (user2.LoginAgent == null)
                    {
                        report = report + requestingUser.SayInUserLanguage(new Wellavio.FilterMultilingualText(new string[]
						{
							"en: <p>Something broken internally for Wellavio user "+ current + " a restart is recommended.",
							"fr: <p>Quelque chose est cassé à l'intérieur pour l'utilisateur Wellavio "+ current + ", un redémarrage est recommandé.",
							"עב: <p>משהו שבור אצלי במידע של משתמש נתיב "+ current + " מומלץ להפעיל מחדש את המחשב. "
                    	}));
                    }
                    else
                    {
                        // Each user's result comes from its own agent's eval_b, each refreshed in
                        // turn.
                        report = report + "<p>" + user2.LoginAgent.eval_b(requestingUser);
                    }
                }

            }
            }
            Wellavio.FilterMultilingualText noUserText = new Wellavio.FilterMultilingualText(new string[]
			{
				"en: <p>No user logged in - nothing to refresh  ",
				"fr: <p>Aucun utilisateur connecté - rien à rafraîchir  ",
				"עב: <p>אף משתמש לא מחובר - אין מה לרענן "
			});
            // An empty report means no user was refreshed, so the no-user message is used instead.
            if (report == "")
            {
                report = requestingUser.SayInUserLanguage(noUserText);
            }

				Wellavio.FilterMultilingualText refreshingText = new Wellavio.FilterMultilingualText(new string[] {
						"en: Refreshing site lists at  ",
                        "fr: Listes de sites rafraîchissants au  ",
						"עב: רענון רשימות אתרים לשעה "
						});
						
            System.DateTime now = System.DateTime.Now;
            // The time is joined with the current culture's default DateTime format.
            result = requestingUser.SayInUserLanguage(refreshingText) + now + report;
        }
        catch (System.Exception ex)
        {
            Wellavio.FilterMultilingualText failedText = new Wellavio.FilterMultilingualText(new string[] {
					"en: Something went wrong and I could not do the refresh.",
                    "fr: Quelque chose s'est mal passé et je ne pouvais pas faire le rechargement des sites.",
					"עב: משהו השתבש. לא הצלחתי לרענן."
				});
                Wellavio.StoredLog.a("LoFRA0000", "Exception while refreshing site lists for all users: $1", eval_lu.Info, requestingUser.WellavioUserID, true, 0, requestingUser.UserName, ex.Message);
            result = requestingUser.SayInUserLanguage(failedText);
        }
        return result;
    }


    //
    //
    //
    public void eval_r()
    {
        try
        {
            // Runs once per non-empty key, because the key is emptied after the storage link is
            // cleared.
            if (this.eval_k != "")
            {
                Wellavio.WindowsUserStorage windowsUserStorage = Wellavio.SettingStorage.eval_a(this.eval_k);
                if (windowsUserStorage != null)
                {
                    windowsUserStorage.MyBabyWellavioUser = null;
                }
                this.eval_k = "";
            }
            // The flag makes the active-user registration happen only once per instance.
            if (!this.eval_j)
            {
                this.eval_j = true;
                Wellavio.User.AddUserToActives(this.a);
            }
        }

        catch (System.Exception ex)
        {
            Wellavio.StoredLog.a("LoDTY0000", "Exception: $1", eval_lu.Info, this.eval_m(), true, 0, eval_f(), ex.Message);
            return;
        }
    }


    //
    //
    //
    public void eval_q()
    {
        try
        {
            // Milliseconds since the Unix epoch in UTC: one second after the epoch gives 1000.
            System.DateTime d = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            System.DateTime now =  System.DateTime.UtcNow;
            System.TimeSpan timeSpan = now.Subtract(d);
            this.a.lastUpdated = (long)timeSpan.TotalMilliseconds; // set it to total seconds if we want normal Unix time in seconds.
            Wellavio.StoredLog.a("LoRLL0000", "Setting Last Login AS: $1", eval_lu.Info, this.eval_m(), eval_f(), "" + this.a.lastUpdated);
        }
        catch (System.Exception ex)
        {
            Wellavio.StoredLog.a("LoRLL0001", "Exception Setting Last Login Time: $1", eval_lu.Info, this.eval_m(), true, 0, eval_f(), ex.Message);
        }
    }

    //
    //
    //
    public static void eval_a(bool isEncLayerUser, Wellavio.User user)
    {
        try
        {
            string text;
            Wellavio.LinkRule linkRule;

            System.Collections.Generic.List<Wellavio.LinkRule> listOfRules;
            // Cloud-tracked users take their rules from eval_e9 by user name; others take them
            // from the special category rules stored in mRules.
            if (isEncLayerUser)
            {
                listOfRules = eval_e9.eval_a(user.UserName);
            }
            else
            {
                listOfRules = user.mRules.getSpecialCatRules();
            }
            
            System.Collections.Generic.List<Wellavio.LinkRule>.Enumerator enumerator = listOfRules.GetEnumerator();
                
            while (enumerator.MoveNext())
            {
                linkRule = enumerator.Current;
                // The text is cut down in place, so later checks test the trimmed text: after
                // "…/setflashallowed?cat=12" the text is "12", and no later branch matches it.
                text = linkRule.UrlPattern;

             
                if (text.ToLower().Contains("setflashallowed"))
                {
                    text = text.Substring(text.IndexOf("?") + 1);
                    // The value after "=": "cat=12" gives "12"; with no "=" the text stays as it
                    // is.
                    text = text.Substring(text.IndexOf("=") + 1);
                    user.SpecialRulesByCat.setAllowFlash(text);

                    Wellavio.StoredLog.a("LoPCT0000", "Special CAT rule sets Flash allowed: $1", eval_lu.Info, user.WellavioUserID, user.UserName, text);
                }
                if (text.ToLower().Contains("setflashblocked"))
                {
                    text = text.Substring(text.IndexOf("?") + 1);
                    text = text.Substring(text.IndexOf("=") + 1);
                    user.SpecialRulesByCat.setBlockFlash(text);
                    Wellavio.StoredLog.a("LoPCT0001", "Special CAT rule sets Flash blocked: $1", eval_lu.Info, user.WellavioUserID, user.UserName, text);
                }
                if (text.ToLower().Contains("setvideoallowed"))
                {
                    text = text.Substring(text.IndexOf("?") + 1);
                    text = text.Substring(text.IndexOf("=") + 1);

                    user.SpecialRulesByCat.setAllowVideo(text);
                    Wellavio.StoredLog.a("LoPCT0002", "Special CAT rule sets video allowed: $1", eval_lu.Info, user.WellavioUserID, user.UserName, text);
                }
                if (text.ToLower().Contains("setvideoblocked"))
                {
                    text = text.Substring(text.IndexOf("?") + 1);
                    text = text.Substring(text.IndexOf("=") + 1);
                    user.SpecialRulesByCat.setBlockVideo(text);

                    Wellavio.StoredLog.a("LoPCT0003", "Special CAT rule sets Video Blocked: $1", eval_lu.Info, user.WellavioUserID, user.UserName, text);
                }

                
                // The skin tone, scraper and exception rules keep the whole query, so they can
                // take several parameters.
                if (text.ToLower().Contains("setskintone"))
                {
                    text = text.Substring(text.IndexOf("?") + 1);
                    // The rule's site and sublink ids are passed along with the query.
                    user.SpecialRulesByCat.addSkinToneRules(text, linkRule.SiteIdInDB, linkRule.SublinkIdInDB);
                    Wellavio.StoredLog.a("LoPCT0004", "Special CAT rule modifies skintone parameters: $1", eval_lu.Info, user.WellavioUserID, user.UserName, text);
                }

                if (text.ToLower().Contains("setscraper"))
                {
                    text = text.Substring(text.IndexOf("?") + 1);

                    user.SpecialRulesByCat.addScraperRules(text, linkRule.SiteIdInDB, linkRule.SublinkIdInDB);
                    Wellavio.StoredLog.a("LoPCT0005", "Special CAT rule adds a scraper: $1", eval_lu.Info, user.WellavioUserID, user.UserName, text);
                }


                if (text.ToLower().Contains("setcatexceptions"))
                {
                    text = text.Substring(text.IndexOf("?") + 1);
                    user.SpecialRulesByCat.setCatExceptions(text);
                    Wellavio.StoredLog.a("LoPCT0006", "Special CAT rule sets exceptions: $1", eval_lu.Info, user.WellavioUserID, user.UserName, text);
                }
				
            }
        }
        catch (System.Exception ex)
        {
            // One bad rule stops the loop; the rules after it are not applied.
            Wellavio.StoredLog.a("LoPCT0007", "Exception: $1", eval_lu.Info, user.WellavioUserID, true, 0, user.UserName, ex.Message);
            return;
        }
    }

    //
    //
    //
    public void eval_b(bool isEncLayerUser)
    {
        // Applies the category rules for this instance's user from the source the flag selects.
        eval_jc.eval_a(isEncLayerUser, this.a);
    }


    //
    //
    //
    public string eval_e()
    {
        try
        {
            // File that holds the device identifier in coded form.
            string text = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\cydeTo\4xnav12p.txt";
            string settingValue = "DEVICE_KEY_PLACEHOLDER";
            // The key comes from a run-time replacement; the same key writes and reads the file.
            settingValue = settingValue.Replace("i", "flower");

            // With a cached id, the file is rewritten only if it has gone missing.
            if (eval_jc.cachedDeviceId != null && eval_jc.cachedDeviceId != "")
            {

                if (false == File.Exists(text))
                {
                    // The file is written with Module1.eval_b and read back with Module1.eval_a.
                    string text2 = Module1.eval_b(eval_jc.cachedDeviceId, settingValue);
                    File.WriteAllText(text, text2);
                }
                return eval_jc.cachedDeviceId;
            }
            else if (File.Exists(text))
            {
                string encryptedValue = File.ReadAllText(text);
                // A stored id is decoded and cached; if decoding throws, the cache stays empty and
                // the method returns the empty string.
                eval_jc.cachedDeviceId = Module1.eval_a(encryptedValue, settingValue);
            }
            else
            {
                // A new id is the MD5 of the UTF-16 bytes of a fixed prefix plus the UTC time to
                // the millisecond.
                DateTime dateTime = System.DateTime.UtcNow;

                string hashCode2 = "Htzlocha " + dateTime.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);

                byte[] encoding = Encoding.Unicode.GetBytes(hashCode2);
                System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();

                byte[] hash = md5.ComputeHash(encoding);

               // The 16-byte hash becomes a 24-character Base64 string.
               string getHashCodeString = Convert.ToBase64String(hash);

		       string encryptedValue = Module1.eval_b(getHashCodeString, settingValue);

                // The file is written before the value is cached, so a failed write leaves the
                // cache empty and the method returns the empty string.
                File.WriteAllText(text, encryptedValue);
                eval_jc.cachedDeviceId = getHashCodeString;
            }

            return eval_jc.cachedDeviceId;
        }
        catch (System.Exception ex)
        {
            Wellavio.StoredLog.a("LoMID0000", "Exception: $0", eval_lu.Debug, 0, true, 0, ex.Message);
        }

        // Failure returns the empty string and leaves any earlier cached value as it was.
        return "";
    }

    /// <summary>
    /// Standard dispose pattern: eval_d runs only when called from Dispose, never from
    /// finalization.
    /// </summary>
    protected virtual void eval_a(bool disposing)
    {
        if (disposing)
        {
            this.eval_d();
        }
    }

    public void Dispose()
    {
        this.eval_a(true);
        // Finalization is suppressed because the dispose work has already run.
        GC.SuppressFinalize(this);
    }
}
