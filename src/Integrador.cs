/*
 * Runs as a Windows service that, on a timer, takes pending integration requests from the database
 * behind connectionStringVTManager_OracleClient and turns each one into export files and detail
 * rows chosen by its layout. Each tick can first queue automatic requests. It then reads the
 * processing queue, marks each request as in progress and dispatches on IDLAYOUT to a
 * Processar/Gerar pair. The final status is 3 or 4 depending on whether DESCERRO was set, and the
 * queue row is then deleted. The methods share metodoErro, idSolicitacao and dtItgSolicitacaoDet1
 * as instance state, so the tick handler keeps runs from overlapping by disabling the timer while
 * it works. Exceptions rise to the tick handler, which logs them, marks the current request as
 * failed and sends an error e-mail.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Net.Mail;
using System.ServiceProcess;
using System.Configuration;
using System.IO;
using System.Text;
using System.CodeDom.Compiler;
using System.Data.OracleClient;
using Integrador_Maker.Classes.Estrutura;
using System.Timers;
using System.Collections.Generic;

namespace Integrador_Maker
{
    public partial class Integrador : ServiceBase
    {
        #region "Declarações Globais"

        /// <summary>
        /// Created in OnStart. A System.Timers.Timer raises Elapsed on a thread-pool thread, which
        /// is why OnElapsedTime switches Enabled off and on around its own work.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Holds the name of the method where the current failure was first recorded. Most catch
        /// blocks that also write DESCERRO set it only while it is still null, so the deepest name
        /// survives up to OnElapsedTime. Helpers such as AlteraSituacaoSolicitacao,
        /// ExcluirProcessamento and the Gravar/Gerar methods overwrite it unconditionally.
        /// OnElapsedTime reports it and then resets it to null.
        /// </summary>
        private string metodoErro;
        /// <summary>
        /// Id of the request now being handled, kept as a string. SalvarLogErro reads it to decide
        /// which request to mark as failed, so it must be set before any step that can throw and
        /// cleared once the request is finished; null or empty means no request is in progress.
        /// </summary>
        private string idSolicitacao;

        /// <summary>
        /// Opened once, when the service object is built, from the executable's own .config file.
        /// Every property below reads from this object and converts the text on each access. A
        /// malformed value therefore throws at first use rather than at startup, and a missing key
        /// makes the Settings indexer return null, so .Value throws NullReferenceException.
        /// </summary>
        private System.Configuration.Configuration config = 
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

        /// <summary>
        /// Replaced on every tick by the result of GetItgProcessamento; the initial empty table is
        /// only a placeholder until the first tick runs.
        /// </summary>
        private global::Integrador.Classes.ItgProcessamento.DsITGPROCESSAMENTO.ITGPROCESSAMENTODataTable dtProcessamento 
            = new global::Integrador.Classes.ItgProcessamento.DsITGPROCESSAMENTO.ITGPROCESSAMENTODataTable();
        /// <summary>
        /// Single business object reused to read the queue, insert queue rows for automatic
        /// requests and delete queue rows once a request is finished or has failed.
        /// </summary>
        private global::Integrador.Classes.ItgProcessamento.ITGPROCESSAMENTO itgProcessamento = new global::Integrador.Classes.ItgProcessamento.ITGPROCESSAMENTO();

        /// <summary>
        /// Detail rows built by ProcessarItgSolicitacaoDet1. They are kept at class level because
        /// GerarArquivoSolicitacaoDet1 and GravarItgSolicitacaoDet1 read the same table afterwards,
        /// and GerarArquivoSolicitacaoDet1 fills in LINHA before the rows are saved.
        /// </summary>
        private global::Integrador.Classes.ItgSolicitacaoDet1.DsITGSOLICITACAODET1.ITGSOLICITACAODET1DataTable dtItgSolicitacaoDet1
            = new global::Integrador.Classes.ItgSolicitacaoDet1.DsITGSOLICITACAODET1.ITGSOLICITACAODET1DataTable();

        #endregion "Declarações Globais"

        #region "Atributos"

        private int intervaloExecucao
        {
            // Used as Timer.Interval, so the value is in milliseconds; "60000" gives one minute
            // between the end of one run and the start of the next, because the timer is
            // re-enabled only after a run completes.
            get { return Convert.ToInt32(config.AppSettings.Settings["intervaloExecucao"].Value); }
        }

        private string connectionStringGlobus
        {
            // Read only by the four configuration checks in ProcessarItgSolicitacaoDet1 (account,
            // histórico, accounting plan and plan-histórico link).
            get { return config.ConnectionStrings.ConnectionStrings["cnxGLOBUS"].ConnectionString; }
        }

        private string connectionStringProdata
        {
            // Source of sessions, sales, collections and collection details, and the target of the
            // COL_IMP update in ConfirmaImpProdata.
            get { return config.ConnectionStrings.ConnectionStrings["cnxPRODATA"].ConnectionString; }
        }

        private string connectionStringVTManager_OracleClient
        {
            // Main connection for the request table, the queue, every detail table and the error
            // log.
            get { return config.ConnectionStrings.ConnectionStrings["ConnectionStringOracleProvider"].ConnectionString; }
        }

        private string connectionStringVTManager_OraOLEDB
        {
            // Used only by the GetValorParametro call in ProcessarItgSolicitacaoDet1; every other
            // database call uses connectionStringVTManager_OracleClient.
            get { return config.ConnectionStrings.ConnectionStrings["cnxVTMANAGER"].ConnectionString; }
        }

        private int idEmpresa
        {
            // Passed to the parameter lookup in ProcessarItgSolicitacaoDet1 and written with each
            // error-log row.
            get { return Convert.ToInt32(config.AppSettings.Settings["idEmpresa"].Value); }
        }

        private int idUsuario
        {
            // Stored as the author of every automatically generated request and written with each
            // error-log row.
            get { return Convert.ToInt32(config.AppSettings.Settings["idUsuario"].Value); }
        }

        private string caminhoArquivoItgSolicitacaoDet1
        {
            // Root folder for layout 1 files; ProcessarItgSolicitacaoDet1 adds one subfolder per
            // request, named by the unpadded request id.
            get { return Convert.ToString(config.AppSettings.Settings["caminhoArquivoItgSolicitacaoDet1"].Value); }
        }

        private bool enviaEmailCliente
        {
            get {
                // Convert.ToBoolean accepts "true" or "false" in any letter case, while "1" or "0"
                // throws FormatException. The value picks the recipient set in EnviarEmail, and
                // that recipient is kept even for error mails.
                return Convert.ToBoolean(config.AppSettings.Settings["enviaEmailCliente"].Value); }
        }

        private string loginEmail
        {
            // Serves both as the sender address and as the SMTP login passed to EmailHelper.
            get { return Convert.ToString(config.AppSettings.Settings["loginEmail"].Value); }
        }

        private string senhaEmail
        {
            get { return Convert.ToString(config.AppSettings.Settings["senhaEmail"].Value); }
        }

        private string emailSMTP
        {
            get { return Convert.ToString(config.AppSettings.Settings["emailSMTP"].Value); }
        }

        private int emailPort
        {
            // SMTP port; a non-numeric value throws when EnviarEmail runs, and that exception is
            // only written to the event log.
            get { return Convert.ToInt32(config.AppSettings.Settings["emailPort"].Value); }
        }

        private bool enableSSL
        {
            get { return Convert.ToBoolean(config.AppSettings.Settings["enableSSL"].Value); }
        }

        private string destinatario
        {
            // Recipient whenever enviaEmailCliente is true, including for error messages.
            get { return Convert.ToString(config.AppSettings.Settings["destinatario"].Value); }
        }

        private string nomeRemetente
        {
            get { return Convert.ToString(config.AppSettings.Settings["nomeRemetente"].Value); }
        }

        private string assunto
        {
            get { return Convert.ToString(config.AppSettings.Settings["assunto"].Value); }
        }

        private string destinatarioErro
        {
            // Recipient whenever enviaEmailCliente is false; its sender name also becomes part of
            // the non-error subject line.
            get { return Convert.ToString(config.AppSettings.Settings["destinatarioErro"].Value); }
        }

        private string nomeRemetenteErro
        {
            get { return Convert.ToString(config.AppSettings.Settings["nomeRemetenteErro"].Value); }
        }

        private string assuntoErro
        {
            // Subject of every mail sent with erro set to true, which covers every call shown.
            get { return Convert.ToString(config.AppSettings.Settings["assuntoErro"].Value); }
        }

        //Coletas Soft
        private string caminhoArquivoItgSolicitacaoDet2
        {
            get
            {
                // Root folder for layout 2 files; each request gets a subfolder named by its id
                // padded to eight digits, so request 42 writes into "00000042".
                return Convert.ToString(config.AppSettings.Settings["caminhoArquivoItgSolicitacaoDet2"].Value);
            }
        }
        //Coletas Soft
        private string caminhoArquivoItgSolicitacaoDet2_Externo
        {
            get
            {
                // Optional second destination for layout 2 files. An empty value skips the copy;
                // otherwise the files land directly in this folder without a request subfolder.
                return Convert.ToString(config.AppSettings.Settings["caminhoArquivoItgSolicitacaoDet2_Externo"].Value);
            }
        }
        //Coletas Soft
        private decimal statusSetor
        {
            get
            {
                // Passed with assinatura and recordSeparator to LoadStructAssinatura.
                // Convert.ToDecimal parses with the current culture, so the decimal separator must
                // match the service account's regional settings.
                return Convert.ToDecimal(config.AppSettings.Settings["StatusSetor"].Value);
            }
        }
        //Coletas Soft
        private string assinatura
        {
            get
            {
                return Convert.ToString(config.AppSettings.Settings["assinatura"].Value);
            }
        }
        //Coletas Soft
        private string recordSeparator
        {
            get
            {
                // Separator handed to the layout 2 structure together with the signature data; its
                // exact use lies inside Estrutura_ItgSolicitacaoDet2.
                return Convert.ToString(config.AppSettings.Settings["recordSeparator"].Value);
            }
        }
        //Coletas Soft
        private decimal versaoRegistro
        {
            get
            {
                // Written into the header (type 1), every detail record (type 2) and the footer
                // (type 99) of each layout 2 file.
                return Convert.ToDecimal(config.AppSettings.Settings["versaoRegistro"].Value);
            }
        }
        //Coletas Soft
        private string versaoColector
        {
            get
            {
                // Passed only to the header record of each layout 2 file.
                return Convert.ToString(config.AppSettings.Settings["versaoColector"].Value);
            }
        }
        //Coletas Soft
        private int geracaoAutomaticaLayout2
        {
            get
            {
                // Only the exact value 1 enables the automatic layout 2 request on each tick.
                // Convert.ToInt16 throws OverflowException outside -32768 to 32767, and that
                // exception goes through the tick's error path.
                return Convert.ToInt16(config.AppSettings.Settings["geracaoAutomaticaLayout2"].Value);
            }
        }
        //Cobrança Itau
        private string caminhoArquivoItgSolicitacaoDet3
        {
            get
            {
                // Root folder for layout 3 files, with one subfolder per request named by the
                // unpadded id.
                return Convert.ToString(config.AppSettings.Settings["caminhoArquivoItgSolicitacaoDet3"].Value);
            }
        }

        //Cobrança Itau
        private string caminhoArquivoItgSolicitacaoDet4
        {
            get
            {
                // Root folder for layout 4 files, with one subfolder per request named by the
                // unpadded id.
                return Convert.ToString(config.AppSettings.Settings["caminhoArquivoItgSolicitacaoDet4"].Value);
            }
        }
        //Cobrança Itau
        private string caminhoArquivoItgSolicitacaoDet5
        {
            get
            {
                // Root folder for layout 5 files, with one subfolder per request named by the
                // unpadded id.
                return Convert.ToString(config.AppSettings.Settings["caminhoArquivoItgSolicitacaoDet5"].Value);
            }
        }

        //Sodexo
        private int geracaoAutomaticaLayout6
        {
            get
            {
                // Works like geracaoAutomaticaLayout2, but for layout 6; only 1 enables it.
                return Convert.ToInt16(config.AppSettings.Settings["geracaoAutomaticaLayout6"].Value);
            }
        }
        //Sodexo
        private string caminhoArquivoItgSolicitacaoDet6
        {
            get
            {
                // Folder for layout 6 files. Unlike layouts 3 to 5, no per-request subfolder is
                // added, so files from different requests share this folder.
                return Convert.ToString(config.AppSettings.Settings["caminhoArquivoItgSolicitacaoDet6"].Value);
            }
        }

        #endregion "Atributos"

        #region "Construtores"

        public Integrador()
        {
            this.InitializeComponent();
            // With AutoLog off, ServiceBase writes no start or stop entries of its own; OnStart
            // and OnStop write their own entries instead.
            this.AutoLog = false;
        }

        #endregion "Construtores"

        #region "Eventos"

        protected override void OnStart(string[] args)
        {
            try
            {
                timer = new Timer();
                // The first configuration read happens here. A bad or missing intervaloExecucao
                // jumps to the catch, which only logs, so the service still reports as started but
                // has no running timer.
                timer.Interval = intervaloExecucao;
                base.OnStart(args);
                //Associa a ação do evento Elapsed ao método que será organizado anteriormente.
                timer.Elapsed += new ElapsedEventHandler(this.OnElapsedTime);
                // The handler is attached before the timer is enabled, so the first tick is never
                // missed. That first tick fires after one full interval, not at once.
                timer.Enabled = true;
                EventLog.WriteEntry("O serviço " + this.ServiceName + " foi iniciado.", EventLogEntryType.Information);
            }
            catch (Exception e)
            {
                EventLog.WriteEntry("Ocorreu um erro no serviço " + this.ServiceName + " Erro Original: " + e.Message + " " + e.StackTrace, EventLogEntryType.Error);
            }
        }

        protected override void OnStop()
        {
            try
            {
                base.OnStop();
                // Stops future ticks only; a handler already running is not waited for.
                timer.Enabled = false;
                // Removal works with a new delegate instance because delegates compare equal when
                // target and method match.
                timer.Elapsed -= new ElapsedEventHandler(this.OnElapsedTime);
                EventLog.WriteEntry("O serviço " + this.ServiceName + " foi parado.", EventLogEntryType.Information);
                #region "Enviar email com a msg de erro"
                // Passes erro as true, so the mail uses the error sender, subject and body and
                // carries this text as the error message.
                EnviarEmail(true, "O serviço " + this.ServiceName + " foi parado.");
                #endregion "Enviar email com a msg de erro"
            }
            catch (Exception e)
            {
                EventLog.WriteEntry("Ocorreu um erro no serviço " + this.ServiceName + " Erro Original: " + e.Message + " " + e.StackTrace, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Handles one tick: optional automatic requests, then every queued request in the order
        /// GetItgProcessamento returns them. Any exception aborts the rest of the batch; the
        /// remaining queue rows wait for the next tick.
        /// </summary>
        public void OnElapsedTime(object source, ElapsedEventArgs e)
        {
            timer.Enabled = false;
            try
            {
                #region "Gerar Solicitações automáticas"

                // Each tick with the flag set inserts a new request and queue row, so one
                // automatic request is created per run. Both are committed before the queue is
                // read, so this same tick already processes them.
                if (geracaoAutomaticaLayout2 == 1) { GerarSolicitacaoAutomaticamenteLayout2(); }
                if (geracaoAutomaticaLayout6 == 1) { GerarSolicitacaoAutomaticamenteLayout6(); }

                #endregion "Gerar Solicitações automáticas"

                // Reads the pending queue rows; a null result or an empty table means nothing to
                // do on this tick.
                dtProcessamento = itgProcessamento.GetItgProcessamento(connectionStringVTManager_OracleClient);     

                if (dtProcessamento != null && dtProcessamento.Rows.Count > 0)
                {
                    foreach (global::Integrador.Classes.ItgProcessamento.DsITGPROCESSAMENTO.ITGPROCESSAMENTORow drP in dtProcessamento)
                    {
                        global::Integrador.Classes.ItgSolicitacao.ITGSOLICITACAO itgSolicitacao = new global::Integrador.Classes.ItgSolicitacao.ITGSOLICITACAO();
                        // The "1" argument filters the lookup. When no request comes back, the
                        // queue row is neither handled nor deleted, so it is read again on every
                        // later tick.
                        global::Integrador.Classes.ItgSolicitacao.DsITGSOLICITACAO.ITGSOLICITACAORow drSolicitacao = 
                            itgSolicitacao.GetItgSolicitacaoFindByIdSolicitacao(drP.IDSOLICITACAO.ToString(), "1", connectionStringVTManager_OracleClient);
                                                     
                        if (drSolicitacao != null)
                        {
                            // Set before the first status change so that a failure inside
                            // AlteraSituacaoSolicitacao is still attributed to this request by
                            // SalvarLogErro.
                            idSolicitacao = drSolicitacao.IDSOLICITACAO.ToString();
                            // Status 2 is committed at once, in its own transaction, before any
                            // processing starts.
                            AlteraSituacaoSolicitacao(2, drSolicitacao);

                            // IDLAYOUT is cast to the layout enum. A value with no case reaches
                            // default, which sets DESCERRO, so the request ends with status 4 and
                            // its queue row is removed.
                            switch ((global::Integrador.Classes.DominioIT.DomTipoLayoutSolicitacao)(int)drSolicitacao.IDLAYOUT)
                            {
                                case global::Integrador.Classes.DominioIT.DomTipoLayoutSolicitacao.PAGAMENTOS:
                                    // Layouts 1 and 2 validate, write their files and save their
                                    // detail rows inside a single Processar method.
                                    ProcessarItgSolicitacaoDet1(drSolicitacao);
                                    break;
                                case global::Integrador.Classes.DominioIT.DomTipoLayoutSolicitacao.COLETA_SOFT:
                                    ProcessarItgSolicitacaoDet2(drSolicitacao);
                                    break;
                                case global::Integrador.Classes.DominioIT.DomTipoLayoutSolicitacao.VALIDADORES_ITEL:
                                    ProcessarItgSolicitacaoDet3(drSolicitacao);
                                    // For layouts 3 to 6, Processar commits a row with the request
                                    // id, and Gerar then queries the generated lines by that id,
                                    // so the two calls must stay in this order.
                                    GerarArquivoItgSolicitacaoDet3(drSolicitacao);
                                    break;
                                case global::Integrador.Classes.DominioIT.DomTipoLayoutSolicitacao.VALIDADORES_PRO_SOFT:
                                    ProcessarItgSolicitacaoDet4(drSolicitacao);
                                    GerarArquivoItgSolicitacaoDet4(drSolicitacao);
                                    break;
                                case global::Integrador.Classes.DominioIT.DomTipoLayoutSolicitacao.COBRANCA_ITAU:
                                    ProcessarItgSolicitacaoDet5(drSolicitacao);
                                    GerarArquivoItgSolicitacaoDet5(drSolicitacao);
                                    break;
                                case global::Integrador.Classes.DominioIT.DomTipoLayoutSolicitacao.BILHETAGEM_SODEXO:
                                    ProcessarItgSolicitacaoDet6(drSolicitacao);
                                    GerarArquivoItgSolicitacaoDet6(drSolicitacao);
                                    break;
                                default:
                                    drSolicitacao.DESCERRO = "Layout Selecionado não implementado!";
                                    break;
                            }

                            // Processar methods report validation problems by setting DESCERRO
                            // without throwing. A null DESCERRO after dispatch is therefore the
                            // only path to status 3; anything else gives status 4.
                            if (drSolicitacao.IsDESCERRONull())
                            {
                                AlteraSituacaoSolicitacao(3, drSolicitacao);
                            }
                            else
                            {
                                AlteraSituacaoSolicitacao(4, drSolicitacao);
                            }
                            // The queue row is deleted after both success and validation errors,
                            // so each request is attempted once. Thrown exceptions skip this line
                            // and leave the cleanup to SalvarLogErro.
                            ExcluirProcessamento(drP);
                            idSolicitacao = null;
                            EventLog.WriteEntry("O serviço " + this.ServiceName + " foi executado!", EventLogEntryType.Information);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // A null metodoErro means the exception did not pass through any method that names
                // itself, for example a failure in GetItgProcessamento or in the automatic
                // generation flags.
                if (metodoErro == null) metodoErro = "OnElapsedTime";
                // Called before idSolicitacao is cleared, because SalvarLogErro needs it to find
                // and fail the current request and delete its queue row.
                SalvarLogErro(ex.Message + " Detalhe: " + ex.StackTrace, "IT", 0, "Integrador");
                #region "Enviar email com a msg de erro"
                // The message includes the stack trace and the method name kept in metodoErro.
                EnviarEmail(true, "Ocorreu um erro no serviço " + this.ServiceName + " no método: " + metodoErro + ": " + ex.Message + " Detalhe: " + ex.StackTrace);
                #endregion "Enviar email com a msg de erro"
                // Both fields are reset so the next tick starts with no leftover method name or
                // request id.
                metodoErro = null;
                idSolicitacao = null;
            }

            timer.Enabled = true;
        }

        #endregion "Eventos"

        #region "Metodos"

        /// <summary>
        /// Changes SITUACAO and DATASITUACAO on the given row in memory, then saves it with Alterar
        /// in its own committed transaction. The values used here are 2 on pickup, 3 on success and
        /// 4 on failure. The in-memory change stays on the row even when the save fails.
        /// </summary>
        private void AlteraSituacaoSolicitacao(decimal situacao, global::Integrador.Classes.ItgSolicitacao.DsITGSOLICITACAO.ITGSOLICITACAORow drSolicitacao)
        {
            try
            {
                using (OracleConnection cnx = new OracleConnection(connectionStringVTManager_OracleClient))
                {
                    drSolicitacao.BeginEdit();
                    drSolicitacao.SITUACAO = situacao;
                    drSolicitacao.DATASITUACAO = DateTime.Now;
                    OracleTransaction tx = null;
                    try
                    {
                        cnx.Open();
                        tx = cnx.BeginTransaction();
                        global::Integrador.Classes.ItgSolicitacao.ITGSOLICITACAO itgSolicitacao = new global::Integrador.Classes.ItgSolicitacao.ITGSOLICITACAO();
                        itgSolicitacao.Gravar(drSolicitacao, Utils.Classes.AcoesPagina.Alterar, cnx, tx);
                        tx.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Rolls back only if the transaction was begun; if Open failed, tx is
                        // still null.
                        if (tx != null) { tx.Rollback(); }
                        throw new Exception(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // Set unconditionally, so a failure while changing status always reports this
                // name, even when it is called from SalvarLogErro.
                metodoErro = "AlteraSituacaoSolicitacao";
                throw new Exception(ex.Message + " Detalhe: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Deletes one queue row through Gravar with Excluir, in its own committed transaction. It
        /// is called after a request is finished and from SalvarLogErro after a failure.
        /// </summary>
        private void ExcluirProcessamento(global::Integrador.Classes.ItgProcessamento.DsITGPROCESSAMENTO.ITGPROCESSAMENTORow dr)
        {
            try
            {
                using (OracleConnection cnx = new OracleConnection(connectionStringVTManager_OracleClient))
                {
                    OracleTransaction tx = null;
                    try
                    {
                        cnx.Open();
                        tx = cnx.BeginTransaction();
                        itgProcessamento.Gravar(dr, Utils.Classes.AcoesPagina.Excluir, cnx, tx);
                        tx.Commit();
                    }
                    catch (Exception ex)
                    {
                        if (tx != null) { tx.Rollback(); }
                        throw new Exception(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                metodoErro = "ExcluirProcessamento";
                throw new Exception(ex.Message + " " + ex.StackTrace);
            }
        }

        #region "DET1 - Retorno Pagamentos - Itau"

        /// <summary>
        /// Builds layout 1 detail rows from the sales in the request period, checking each sale's
        /// caixa and product against the integration tables and the configuration read through
        /// dadosGlobusBO. Every problem is collected into msgErro rather than thrown. Any message
        /// at the end fails the whole request: no file is written and no row is saved. Only a clean
        /// run writes the file and then inserts all rows into dtItgSolicitacaoDet1's table.
        /// </summary>
        private void ProcessarItgSolicitacaoDet1(global::Integrador.Classes.ItgSolicitacao.DsITGSOLICITACAO.ITGSOLICITACAORow drSolicitacao)
        {
            try
            {
                string msgErro = string.Empty;

                Integrador_Maker.Classes.Parametro.PARAMETRO paramBO = new Integrador_Maker.Classes.Parametro.PARAMETRO();
                // The returned text is passed unchanged to both GetSessaoAberta and
                // GetVendaProdata as a filter list.
                string listaIDCODLOCITGLAYOUT1DESC = paramBO.GetValorParametro(idEmpresa.ToString(), null, null, null, "LISTACODLOCITGLAYOUT1DESC", null, connectionStringVTManager_OraOLEDB);

                Integrador_Maker.Classes.DadosProdata.DADOSPRODATA dadosProdataBO = new Integrador_Maker.Classes.DadosProdata.DADOSPRODATA();

                /*Verifica se ha caixas abertos*/
                Integrador_Maker.Classes.DadosProdata.DsDADOSPRODATA.SESSOESDataTable dtSessoes = new Integrador_Maker.Classes.DadosProdata.DsDADOSPRODATA.SESSOESDataTable();
                // If any session in the period is still open, each one is listed and no sales are
                // read at all, so the request ends with status 4.
                dtSessoes = dadosProdataBO.GetSessaoAberta(drSolicitacao.DATAINICIAL.ToString(), drSolicitacao.DATAFINAL.ToString(), listaIDCODLOCITGLAYOUT1DESC, connectionStringProdata);
                if (dtSessoes != null && dtSessoes.Rows.Count > 0)
                {
                    foreach (Integrador_Maker.Classes.DadosProdata.DsDADOSPRODATA.SESSOESRow drSessao in dtSessoes)
                    {
                        // Messages are joined with "<br> - " between them, so DESCERRO grows into
                        // one string with a line for each problem.
                        msgErro = (msgErro != string.Empty ?
                           msgErro + "<br> - O caixa " + drSessao.CAIXA + " aberto no dia " + drSessao.DATAABERTURA.ToString("dd/MM/yyyy") + " não foi fechado;" :
                           "<br> - O caixa " + drSessao.CAIXA + " aberto no dia " + drSessao.DATAABERTURA.ToString("dd/MM/yyyy") + " não foi fechado;");
                    }
                }
                else
                {
                    /*Caixas da solicitação integrador que vão ser convertidos em movimentações financeiras*/
                    global::Integrador.Classes.ItgCaixa.DsITGCAIXA.ITGCAIXADataTable dtItgCaixaConsolidado = new global::Integrador.Classes.ItgCaixa.DsITGCAIXA.ITGCAIXADataTable();
                    global::Integrador.Classes.Caixa.ITGCAIXA itgCaixaBO = new global::Integrador.Classes.Caixa.ITGCAIXA();
                    string listaIDCAIXA = string.Empty;
                    // The IDINTEGRACAO values of these rows become a comma-separated list; rows
                    // 10, 11 and 12 give "10,11,12". GetVendaProdata receives that list.
                    dtItgCaixaConsolidado = itgCaixaBO.GetItgCaixa(
                                string.Empty, string.Empty, string.Empty, "1", "1");
                    foreach (global::Integrador.Classes.ItgCaixa.DsITGCAIXA.ITGCAIXARow drItgCaixa in dtItgCaixaConsolidado)
                    {
                        listaIDCAIXA += (listaIDCAIXA == string.Empty ?
                            dtItgCaixaConsolidado[0].IDINTEGRACAO.ToString() :
                            "," + drItgCaixa.IDINTEGRACAO.ToString());
                    }

                    /*Mapeamento de vendas no Prodata*/
                    Integrador_Maker.Classes.DadosProdata.DsDADOSPRODATA.VENDAPRODATADataTable dtMapeamentoProdata
                        = new Integrador_Maker.Classes.DadosProdata.DsDADOSPRODATA.VENDAPRODATADataTable();
                    dtMapeamentoProdata = dadosProdataBO.GetVendaProdata(drSolicitacao.DATAINICIAL, drSolicitacao.DATAFINAL
                        , listaIDCODLOCITGLAYOUT1DESC, listaIDCAIXA, connectionStringProdata);
                    if (dtMapeamentoProdata != null && dtMapeamentoProdata.Rows.Count > 0)
                    {
                        // A fresh table per request keeps rows from an earlier layout 1 request
                        // out of this request's file and insert.
                        dtItgSolicitacaoDet1 = new global::Integrador.Classes.ItgSolicitacaoDet1.DsITGSOLICITACAODET1.ITGSOLICITACAODET1DataTable();
                        global::Integrador.Classes.ItgSolicitacaoDet1.DsITGSOLICITACAODET1.ITGSOLICITACAODET1Row drItgSolicitacaoDet1;

                        // linha becomes NUMEROLINHA and grows only when a row is actually added,
                        // so accepted rows are numbered 1, 2, 3 with no gaps for skipped sales.
                        int linha = 1;
                        int seqDocumento = 0;
                        // Holds the IDCAIXA of the last caixa handled. It drives both the
                        // per-caixa document counter and the suppression of repeated "caixa not
                        // registered" messages.
                        decimal caixaVerificado = 0;
                        // Holds the last product reported as unregistered, so the same product is
                        // not reported twice in a row.
                        decimal produtoVerificado = 0;

                        foreach (Integrador_Maker.Classes.DadosProdata.DsDADOSPRODATA.VENDAPRODATARow drItgVenda in dtMapeamentoProdata)
                        {
                            #region "Condições"
                            // Sales with a zero or negative value are skipped without any message.
                            if (drItgVenda.VALORVENDA > 0)
                            {
                                // A row is created for every positive sale but is added to the
                                // table only on the success path; rows for rejected sales are
                                // simply dropped.
                                drItgSolicitacaoDet1 = dtItgSolicitacaoDet1.NewITGSOLICITACAODET1Row();

                                /*Verifica se o caixa esta cadastrado*/
                                global::Integrador.Classes.Caixa.ITGCAIXA itgCaixaLinha2 = new global::Integrador.Classes.Caixa.ITGCAIXA();
                                global::Integrador.Classes.ItgCaixa.DsITGCAIXA.ITGCAIXARow drItgCaixaLinha2 = itgCaixaLinha2.GetItgCaixaFindByIDCAIXA(
                                    drItgVenda.IDCAIXA.ToString(), connectionStringVTManager_OracleClient);
                                // Each consecutive run of sales from an unregistered caixa is
                                // reported once. For unregistered caixas 7, 7, 8, the second 7
                                // skips this branch, and the else-if further down rejects it
                                // because drItgCaixaLinha2 is null, so two messages result.
                                if (drItgCaixaLinha2 == null && caixaVerificado != drItgVenda.IDCAIXA)
                                {
                                    caixaVerificado = drItgVenda.IDCAIXA;
                                    msgErro = (msgErro != string.Empty ?
                                        msgErro + "<br> - O caixa " + drItgVenda.CAIXA + " tem movimentações financeiras e não esta cadastrado no módulo integrador;" :
                                    " - O caixa " + drItgVenda.CAIXA + " tem movimentações financeiras e não esta cadastrado no módulo integrador;");
                                    continue;
                                }
                                else
                                {

                                    /*Verifica se o produto esta cadastrado de acordo com o tipo de intregração*/
                                    global::Integrador.Classes.ItgProduto.ITGPRODUTO itgProduto = new global::Integrador.Classes.ItgProduto.ITGPRODUTO();
                                    global::Integrador.Classes.ItgProduto.DsITGPRODUTO.ITGPRODUTORow drItgProduto =
                                        itgProduto.GetItgProdutoFindByIDPRODUTO(drItgVenda.IDPRODUTO.ToString(), connectionStringVTManager_OracleClient);
                                    // TIPOINTEGRACAO 0 looks the product up by IDPRODUTO; any
                                    // other value looks it up by IDAPP, using the same sale
                                    // column.
                                    if (drItgVenda.TIPOINTEGRACAO == 0)
                                    {
                                        drItgProduto = itgProduto.GetItgProdutoFindByIDPRODUTO(drItgVenda.IDPRODUTO.ToString(), connectionStringVTManager_OracleClient);
                                    }
                                    else
                                    {
                                        drItgProduto = itgProduto.GetItgProdutoFindByIDAPP(drItgVenda.IDPRODUTO.ToString(), connectionStringVTManager_OracleClient);
                                    }

                                    // Like the caixa check, this reports a product once per
                                    // consecutive run. It does not continue, but the else-if below
                                    // needs both caixa and product, so the sale is still skipped.
                                    if (drItgProduto == null && drItgVenda.IDPRODUTO != produtoVerificado)
                                    {
                                        produtoVerificado = drItgVenda.IDPRODUTO;
                                        msgErro = (msgErro != string.Empty ?
                                            msgErro + "<br> - O produto " + drItgVenda.PRODUTO + " tem movimentações financeiras e não esta cadastrado no módulo integrador;" :
                                        " - O produto " + drItgVenda.PRODUTO + " tem movimentações financeiras e não esta cadastrado no módulo integrador;");
                                    }
                                    else if (drItgCaixaLinha2 != null && drItgProduto != null)
                                    {
                                        /*Verifica as configurações no Globus*/
                                        Integrador_Maker.Classes.DadosGlobus.DADOSGLOBUS dadosGlobusBO = new Integrador_Maker.Classes.DadosGlobus.DADOSGLOBUS();
                                        // Four configuration checks follow in a fixed order:
                                        // account, histórico, accounting plan, plan-histórico
                                        // link. Each failure adds a message and skips the sale.
                                        // These messages are not de-duplicated, so a misconfigured
                                        // caixa yields one message per sale.
                                        Integrador_Maker.Classes.DadosGlobus.DsDADOSGLOBUS.CONTARow drConta = dadosGlobusBO.GetConta(
                                            drItgCaixaLinha2.CODBANCO.ToString(), drItgCaixaLinha2.CODAGENCIA.ToString(), drItgCaixaLinha2.CODCONTA.ToString(), connectionStringGlobus);
                                        if (drConta == null)
                                        {
                                            msgErro = (msgErro != string.Empty ?
                                                msgErro + "<br> - Os parametros de configuração do caixa " + drItgCaixaLinha2.DESCRICAO + " não corresponde a uma configuração válida no sistema Globus;" :
                                            " - Os parametros de configuração do caixa " + drItgCaixaLinha2.DESCRICAO + " não corresponde a uma configuração válida no sistema Globus;");
                                            continue;
                                        }

                                        Integrador_Maker.Classes.DadosGlobus.DsDADOSGLOBUS.HISTORICORow drHistorico = dadosGlobusBO.GetHistorico(
                                            drItgCaixaLinha2.CODEMPRESA.ToString(), drItgCaixaLinha2.CODFILIAL.ToString(), drItgProduto.CODHISTORICO.ToString(), connectionStringGlobus);
                                        if (drHistorico == null)
                                        {
                                            msgErro = (msgErro != string.Empty ?
                                                msgErro + "<br> - Os parametros de configuração do produto " + drItgProduto.DESCRICAO + " não corresponde a uma configuração válida no sistema Globus;" :
                                            " - Os parametros de configuração do produto " + drItgProduto.DESCRICAO + " não corresponde a uma configuração válida no sistema Globus;");
                                            continue;
                                        }

                                        Integrador_Maker.Classes.DadosGlobus.DsDADOSGLOBUS.PLANOCONTABILRow drPlanoContabil = dadosGlobusBO.GetPlanoContabil(
                                            drItgCaixaLinha2.CODEMPRESA, drItgCaixaLinha2.CODFILIAL, connectionStringGlobus);
                                        if (drPlanoContabil == null)
                                        {
                                            msgErro = (msgErro != string.Empty ?
                                                msgErro + "<br> - A Filial informada no caixa " + drItgCaixaLinha2.DESCRICAO + " não possui um plano de contas contábeis padão;" :
                                            " - A Filial informada no caixa " + drItgCaixaLinha2.DESCRICAO + " não possui um plano de contas contábeis padão;");
                                            continue;
                                        }

                                        Integrador_Maker.Classes.DadosGlobus.DsDADOSGLOBUS.PLANOCONTABILHISTORICORow drPlanoContabilHistorico = dadosGlobusBO.GetPlanoContabilHistorico(
                                            drItgCaixaLinha2.CODEMPRESA, drItgCaixaLinha2.CODFILIAL, drPlanoContabil.NROPLANO.ToString(), drItgProduto.CODHISTORICO, connectionStringGlobus);
                                        // Also rejects a histórico whose TIPOHISTORICO is anything
                                        // other than "D" or "C", even when the plan link exists.
                                        if (drPlanoContabilHistorico == null || (drHistorico.TIPOHISTORICO != "D" && drHistorico.TIPOHISTORICO != "C"))
                                        {
                                            msgErro = (msgErro != string.Empty ?
                                                msgErro + "<br> - O histórico do produto " + drItgProduto.DESCRICAO + " não possui um plano de contas contábeis relacionado no sistema Globus;" :
                                            " - O histórico do produto " + drItgProduto.DESCRICAO + " não possui um plano de contas contábeis relacionado no sistema Globus;");
                                            continue;
                                        }

                                        // The counter restarts at 1 whenever the caixa changes.
                                        // For caixa A (IDINTEGRACAO 40), A, then caixa B (41),
                                        // DOCUMENTO becomes "40/1", "40/2", "41/1". A caixa whose
                                        // sales are not consecutive starts again at 1, so the
                                        // numbers depend on the order GetVendaProdata returns.
                                        if (caixaVerificado == drItgCaixaLinha2.IDCAIXA) { seqDocumento++; } else { seqDocumento = 1; }

                                        drItgSolicitacaoDet1.IDSOLICITACAO = drSolicitacao.IDSOLICITACAO;
                                        drItgSolicitacaoDet1.IDCAIXA = drItgCaixaLinha2.IDCAIXA;
                                        drItgSolicitacaoDet1.IDPRODUTO = drItgProduto.IDPRODUTO;
                                        drItgSolicitacaoDet1.NUMEROLINHA = linha;
                                        // CODBANCO, CODAGENCIA, CODHISTORICO and CODCENTROCUSTO
                                        // are parsed with decimal.Parse. Non-numeric text throws
                                        // FormatException, which aborts the whole request through
                                        // the catch below.
                                        drItgSolicitacaoDet1.BANCO = decimal.Parse(drItgCaixaLinha2.CODBANCO);
                                        drItgSolicitacaoDet1.AGENCIA = decimal.Parse(drItgCaixaLinha2.CODAGENCIA);
                                        drItgSolicitacaoDet1.CONTA = drItgCaixaLinha2.CODCONTA;
                                        drItgSolicitacaoDet1.DATA = drItgVenda.DATAREF;
                                        drItgSolicitacaoDet1.DOCUMENTO = drItgCaixaLinha2.IDINTEGRACAO.ToString() + "/" + seqDocumento.ToString();
                                        drItgSolicitacaoDet1.DATAEFETIVA = drItgVenda.DATAREF;
                                        drItgSolicitacaoDet1.CODHISTORICO = decimal.Parse(drItgProduto.CODHISTORICO);
                                        drItgSolicitacaoDet1.HISTCOMPLEMENTAR = drItgVenda.CAIXA;
                                        drItgSolicitacaoDet1.VALOR = drItgVenda.VALORVENDA;
                                        // Every generated movement is written as already confirmed
                                        // and reconciled.
                                        drItgSolicitacaoDet1.CONFIRMADO = "S";
                                        drItgSolicitacaoDet1.CONCILIADO = "S";
                                        // Expense and revenue types are copied only when present
                                        // on the histórico; otherwise the columns are set to null
                                        // explicitly.
                                        if (!drHistorico.IsCODTPDESPESANull()) { drItgSolicitacaoDet1.CODTPDESPESA = drHistorico.CODTPDESPESA; } else { drItgSolicitacaoDet1.SetCODTPDESPESANull(); }
                                        if (!drHistorico.IsCODTPRECEITANull()) { drItgSolicitacaoDet1.CODTPRECEITA = drHistorico.CODTPRECEITA; } else { drItgSolicitacaoDet1.SetCODTPRECEITANull(); }
                                        drItgSolicitacaoDet1.CCUSTOFINANCEIRO = decimal.Parse(drItgCaixaLinha2.CODCENTROCUSTO);
                                        dtItgSolicitacaoDet1.AddITGSOLICITACAODET1Row(drItgSolicitacaoDet1);
                                        linha++;
                                        caixaVerificado = drItgCaixaLinha2.IDCAIXA;
                                    }
                                }
                            }
                            #endregion "Condições"
                        }
                    }
                    else
                    {
                        // Replaces, rather than appends to, msgErro; only the else branch of the
                        // session check can reach here, and msgErro is still empty at that point.
                        msgErro = "Não há movimentações de venda no período solicitado!";
                    }
                }

                // Sales that passed every check are also discarded when any message exists, so a
                // request is saved completely or not at all.
                if (msgErro != string.Empty)
                {
                    drSolicitacao.DESCERRO = msgErro;
                }
                else
                {
                    // The trailing separator makes the folder path end in the request id, as in
                    // root/123/; the folder is created if needed.
                    DirectoryInfo diretorio = new DirectoryInfo(caminhoArquivoItgSolicitacaoDet1 + Path.DirectorySeparatorChar + drSolicitacao.IDSOLICITACAO.ToString() + Path.DirectorySeparatorChar);
                    if (!diretorio.Exists) { diretorio.Create(); }
                    // The name joins the layout id padded to three digits with the start and end
                    // dates in yyyyMMdd; layout 1 gives "001-", both dates, then ".txt".
                    // Encoding.ASCII writes any non-ASCII character, such as an accented letter,
                    // as '?'.
                    string nomeArquivo = drSolicitacao.IDLAYOUT.ToString().PadLeft(3, '0') + "-" + drSolicitacao.DATAINICIAL.ToString("yyyyMMdd") + "-" + drSolicitacao.DATAFINAL.ToString("yyyyMMdd") + ".txt";
                    StreamWriter arquivo = new StreamWriter(diretorio.FullName + Path.DirectorySeparatorChar + nomeArquivo, false, Encoding.ASCII);
                    // GerarArquivoSolicitacaoDet1 fills LINHA on each detail row, so it must run
                    // before GravarItgSolicitacaoDet1.
                    arquivo.Write(GerarArquivoSolicitacaoDet1());
                    arquivo.Close();
                    // The file is on disk before the rows are inserted; if the insert fails, the
                    // file stays and the request is still marked failed.
                    GravarItgSolicitacaoDet1();
                }
            }
            catch (Exception ex)
            {
                // DESCERRO is set on the in-memory row only; the saved failure text comes from
                // SalvarLogErro, which reloads the request.
                if (metodoErro == null) metodoErro = "ProcessarItgSolicitacaoDet1";
                drSolicitacao.DESCERRO = "Ocorreu um erro: " + ex.Message + " Detalhe: " + ex.StackTrace;
                throw new Exception(ex.Message + " Detalhe: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Turns each row of dtItgSolicitacaoDet1 into a layout 1 structure and returns the whole
        /// file text built by Estrutura. It also writes each formatted line back to the row's
        /// LINHA, which is why ProcessarItgSolicitacaoDet1 calls it before saving.
        /// </summary>
        private string GerarArquivoSolicitacaoDet1()
        {
            try
            {
                // Estrutura_ItgSolicitacaoDet1 is a struct, so each Add stores a copy and every
                // list entry keeps the values of its own row.
                Integrador_Maker.Classes.Estrutura.Estrutura_ItgSolicitacaoDet1 estruturaDet1 = new Integrador_Maker.Classes.Estrutura.Estrutura_ItgSolicitacaoDet1();
                List<Integrador_Maker.Classes.Estrutura.Estrutura_ItgSolicitacaoDet1> listaEstrutura = new List<Integrador_Maker.Classes.Estrutura.Estrutura_ItgSolicitacaoDet1>();

                foreach (global::Integrador.Classes.ItgSolicitacaoDet1.DsITGSOLICITACAODET1.ITGSOLICITACAODET1Row drDet1 in dtItgSolicitacaoDet1)
                {
                    // BANCO, AGENCIA, CODHISTORICO and CCUSTOFINANCEIRO are converted through
                    // ToString and int.Parse, so only whole values work: 341 gives "341", while
                    // 341.5 would throw. Null expense or revenue types become "", a null cost
                    // centre becomes 0, and "," is passed as the final argument.
                    estruturaDet1.LoadStruct(int.Parse(drDet1.BANCO.ToString()), int.Parse(drDet1.AGENCIA.ToString()), drDet1.CONTA, drDet1.DATA, drDet1.DOCUMENTO,
                        drDet1.DATAEFETIVA, int.Parse(drDet1.CODHISTORICO.ToString()), drDet1.HISTCOMPLEMENTAR, drDet1.VALOR, drDet1.CONFIRMADO, drDet1.CONCILIADO,
                        drDet1.IsCODTPDESPESANull() ? "" : drDet1.CODTPDESPESA,
                        drDet1.IsCODTPRECEITANull() ? "" : drDet1.CODTPRECEITA,
                        drDet1.IsCCUSTOFINANCEIRONull() ? 0 : int.Parse(drDet1.CCUSTOFINANCEIRO.ToString()), ",");
                    listaEstrutura.Add(estruturaDet1);
                    // The text in linha after LoadStruct is stored on the row, so the saved row
                    // carries the same line as the file.
                    drDet1.LINHA = estruturaDet1.linha;
                }

                Integrador_Maker.Classes.Estrutura.Estrutura estrutura = new Integrador_Maker.Classes.Estrutura.Estrutura();
                return estrutura.GetConteudoArquivoItgSolicitacaoDet1(listaEstrutura);
            }
            catch (Exception ex)
            {
                metodoErro = "GerarArquivoSolicitacaoDet1";
                throw new Exception(ex.Message + " Detalhe: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Inserts every row of dtItgSolicitacaoDet1 in one transaction, so a failure on any row
        /// rolls back all of them.
        /// </summary>
        private void GravarItgSolicitacaoDet1()
        {
            try
            {
                using (OracleConnection cnx = new OracleConnection(connectionStringVTManager_OracleClient))
                {
                    OracleTransaction tx = null;
                    try
                    {
                        cnx.Open();
                        tx = cnx.BeginTransaction();
                        global::Integrador.Classes.ItgSolicitacaoDet1.ITGSOLICITACAODET1 itgSolicitacaoDet1 = new global::Integrador.Classes.ItgSolicitacaoDet1.ITGSOLICITACAODET1();
                        itgSolicitacaoDet1.Gravar(dtItgSolicitacaoDet1, Utils.Classes.AcoesPagina.Incluir, cnx, tx);
                        tx.Commit();
                    }
                    catch (Exception ex)
                    {
                        if (tx != null) { tx.Rollback(); }
                        throw new Exception(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                metodoErro = "GravarItgSolicitacaoDet1";
                throw new Exception(ex.Message + " Detalhe: " + ex.StackTrace);
            }
        }

        #endregion "DET1 - Retorno Pagamentos - Itau"

        #region "DET2 - Coletas Soft"

        /// <summary>
        /// Queues one layout 2 request covering yesterday to today, plus its queue row, in a single
        /// transaction, so both exist or neither does.
        /// </summary>
        private void GerarSolicitacaoAutomaticamenteLayout2()
        {
            OracleTransaction tx = null;
            try
            {
                using (OracleConnection cnx = new OracleConnection(connectionStringVTManager_OracleClient))
                {
                    int idSolicitacaoGerada = 0;
                    cnx.Open();
                    tx = cnx.BeginTransaction();

                    global::Integrador.Classes.ItgSolicitacao.DsITGSOLICITACAO.ITGSOLICITACAORow drSolicitacao =
                        new global::Integrador.Classes.ItgSolicitacao.DsITGSOLICITACAO.ITGSOLICITACAODataTable().NewITGSOLICITACAORow();
                    drSolicitacao.IDSOLICITACAO = 0;
                    // GetHashCode on an enum value returns its underlying integer, so IDLAYOUT
                    // receives COLETA_SOFT's numeric value.
                    drSolicitacao.IDLAYOUT = global::Integrador.Classes.DominioIT.DomTipoLayoutSolicitacao.COLETA_SOFT.GetHashCode();
                    drSolicitacao.DATAINICIAL = DateTime.Today.AddDays(-1);
                    drSolicitacao.DATAFINAL = DateTime.Today;
                    drSolicitacao.IDUSUARIO = idUsuario;
                    drSolicitacao.DATAREGISTRO = DateTime.Now;
                    drSolicitacao.SITUACAO = 1;

                    global::Integrador.Classes.ItgSolicitacao.ITGSOLICITACAO itgSolicitacao = new global::Integrador.Classes.ItgSolicitacao.ITGSOLICITACAO();
                    // The id assigned by Gravar is returned and converted with Convert.ToInt32;
                    // the queue row below references that id, not the 0 set above.
                    idSolicitacaoGerada = Convert.ToInt32(itgSolicitacao.Gravar(drSolicitacao, Utils.Classes.AcoesPagina.Incluir, cnx, tx));

                    global::Integrador.Classes.ItgProcessamento.DsITGPROCESSAMENTO.ITGPROCESSAMENTORow drProcessamento =
                        new global::Integrador.Classes.ItgProcessamento.DsITGPROCESSAMENTO.ITGPROCESSAMENTODataTable().NewITGPROCESSAMENTORow();
                    drProcessamento.IDPROCESSAMENTO = 0;
                    drProcessamento.IDSOLICITACAO = idSolicitacaoGerada;
                    itgProcessamento.Gravar(drProcessamento, Utils.Classes.AcoesPagina.Incluir, cnx, tx);

                    tx.Commit();
                }
            }
            catch (Exception ex)
            {
                metodoErro = "GerarSolicitacaoAutomaticamenteLayout2";
                // tx stays null when the connection could not be opened, so the rollback is
                // skipped in that case.
                if (tx != null) { tx.Rollback(); }
                throw new Exception(ex.Message + " Detalhe: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Exports each collection in the request period as its own text file, records it as a
        /// layout 2 detail row and marks it as imported in the source database. Collections are
        /// handled one at a time, each with its own commits. If a later collection fails, the
        /// earlier ones remain written, saved and marked.
        /// </summary>
        private void ProcessarItgSolicitacaoDet2(global::Integrador.Classes.ItgSolicitacao.DsITGSOLICITACAO.ITGSOLICITACAORow drSolicitacao)
        {
            try
            {
                string idCaixaColeta = null;
                string idEmpresaColeta = null;
                string idDepartamento = null;
                string msgErro = string.Empty;

                if (!drSolicitacao.IsPARAMETRONull())
                {
                    // PARAMETRO holds key=value pairs separated by ';'. For example,
                    // "@IDEMPRESA=5;@IDCAIXACOLETA=7" sets idEmpresaColeta to "5" and
                    // idCaixaColeta to "7", leaving idDepartamento null. After a key matches, j
                    // moves to the value, so the later checks compare the value rather than the
                    // key. A recognised key with no '=' throws IndexOutOfRangeException.
                    string[] parametros = drSolicitacao.PARAMETRO.Trim().Split(';');
                    for (int i = 0; i < parametros.Length; i++)
                    {
                        int j = 0;
                        string[] parametro = parametros[i].Split('=');
                        if (parametro[j] == "@IDEMPRESA")
                        {
                            j++;
                            idEmpresaColeta = parametro[j];
                        }
                        if (parametro[j] == "@IDDEPARTAMENTO")
                        {
                            j++;
                            idDepartamento = parametro[j];
                        }
                        if (parametro[j] == "@IDCAIXACOLETA")
                        {
                            j++;
                            idCaixaColeta = parametro[j];
                        }
                    }
                }

                Integrador_Maker.Classes.DadosProdata.DsDADOSPRODATA.COLETACABECALHODataTable dtColetas = new Integrador_Maker.Classes.DadosProdata.DsDADOSPRODATA.COLETACABECALHODataTable();
                Integrador_Maker.Classes.DadosProdata.DADOSPRODATA dadosProdataBO = new Integrador_Maker.Classes.DadosProdata.DADOSPRODATA();
                // The filtered overload is used only when @IDEMPRESA was given. Department and
                // caixa may still be null there; without @IDEMPRESA, the other two keys are
                // ignored.
                if (idEmpresaColeta != null)
                {
                    dtColetas = dadosProdataBO.GetColetaProdata(idEmpresaColeta, idDepartamento, idCaixaColeta, drSolicitacao.DATAINICIAL.ToString(), drSolicitacao.DATAFINAL.ToString(), connectionStringProdata);
                }
                else
                {
                    dtColetas = dadosProdataBO.GetColetaProdata(drSolicitacao.DATAINICIAL.ToString(), drSolicitacao.DATAFINAL.ToString(), connectionStringProdata);
                }

                if (dtColetas != null && dtColetas.Rows.Count > 0)
                {
                    global::Integrador.Classes.ItgSolicitacaoDet2.DsITGSOLICITACAODET2.ITGSOLICITACAODET2DataTable dtItgSolicitacaoDet2 = new global::Integrador.Classes.ItgSolicitacaoDet2.DsITGSOLICITACAODET2.ITGSOLICITACAODET2DataTable();
                    global::Integrador.Classes.ItgSolicitacaoDet2.DsITGSOLICITACAODET2.ITGSOLICITACAODET2Row drItgSolicitacaoDet2;

                    foreach (Integrador_Maker.Classes.DadosProdata.DsDADOSPRODATA.COLETACABECALHORow drColeta in dtColetas.Rows)
                    {
                        // Content is built before the folder is created, so a failure while
                        // building leaves no empty file behind.
                        string conteudo = GerarArquivoSolicitacaoDet2(drColeta);

                        DirectoryInfo diretorio = new DirectoryInfo(caminhoArquivoItgSolicitacaoDet2 + Path.DirectorySeparatorChar + drSolicitacao.IDSOLICITACAO.ToString().PadLeft(8, '0') + Path.DirectorySeparatorChar);
                        if (!diretorio.Exists) { diretorio.Create(); }
                        // The name joins MATRICULA padded to ten digits, the collection time as
                        // yyyyMMddHHmmss and NUMCOLETA padded to ten digits. MATRICULA 123 and
                        // NUMCOLETA 45 give "0000000123_", the timestamp, "_0000000045.txt".
                        string nomeArquivo = drColeta.MATRICULA.ToString().PadLeft(10, '0') + "_" +
                            drColeta.DATA.Year.ToString() +
                            drColeta.DATA.Month.ToString().PadLeft(2, '0') +
                            drColeta.DATA.Day.ToString().PadLeft(2, '0') +
                            drColeta.DATA.Hour.ToString().PadLeft(2, '0') +
                            drColeta.DATA.Minute.ToString().PadLeft(2, '0') +
                            drColeta.DATA.Second.ToString().PadLeft(2, '0') + "_" +
                            drColeta.NUMCOLETA.ToString().PadLeft(10, '0') + ".txt";
                        StreamWriter arquivo = new StreamWriter(diretorio.FullName + Path.DirectorySeparatorChar + nomeArquivo, false, Encoding.ASCII);
                        arquivo.Write(conteudo);
                        arquivo.Close();

                        // The external copy uses the same name with no request subfolder, and
                        // append is false, so a file of the same name there is overwritten.
                        if (!string.IsNullOrEmpty(caminhoArquivoItgSolicitacaoDet2_Externo))
                        {
                            DirectoryInfo diretorioExterno = new DirectoryInfo(caminhoArquivoItgSolicitacaoDet2_Externo);
                            if (!diretorioExterno.Exists) { diretorioExterno.Create(); }
                            StreamWriter arquivoExterno = new StreamWriter(diretorioExterno.FullName + Path.DirectorySeparatorChar + nomeArquivo, false, Encoding.ASCII);
                            arquivoExterno.Write(conteudo);
                            arquivoExterno.Close();
                        }

                        drItgSolicitacaoDet2 = dtItgSolicitacaoDet2.NewITGSOLICITACAODET2Row();
                        drItgSolicitacaoDet2.IDSOLICITACAO = drSolicitacao.IDSOLICITACAO;
                        drItgSolicitacaoDet2.IDCAIXACOL = drColeta.CODCAIXA;
                        drItgSolicitacaoDet2.CODSESSAO = drColeta.CODSESSAO;
                        drItgSolicitacaoDet2.NUMEROCOLETA = drColeta.NUMCOLETA;
                        drItgSolicitacaoDet2.DATACOLETA = drColeta.DATA;
                        drItgSolicitacaoDet2.MATRICULA = drColeta.MATRICULA;
                        drItgSolicitacaoDet2.QTDESERVICO = drColeta.QTDESERVICO;
                        // diretorio.FullName already ends with a separator because of the trailing
                        // separator, so plain concatenation gives a valid path.
                        drItgSolicitacaoDet2.ARQUIVO = diretorio.FullName + nomeArquivo;
                        dtItgSolicitacaoDet2.AddITGSOLICITACAODET2Row(drItgSolicitacaoDet2);
                        // Each collection's row is saved in its own transaction, and the table is
                        // cleared right after so the next save holds only the next collection.
                        GravarItgSolicitacaoDet2(dtItgSolicitacaoDet2);
                        dtItgSolicitacaoDet2.Rows.Clear();

                        // Runs after the detail row is committed and uses a separate connection
                        // and transaction, so the two writes are not atomic together.
                        ConfirmaImpProdata(drColeta.TP_ID, drColeta.DP_ID, drColeta.CDE_ID, drColeta.CSE_ID, drColeta.COL_ID);
                    }
                }
                else
                {
                    // Only set when no collection was found; DESCERRO then makes the request end
                    // with status 4.
                    msgErro = "Não há coletas realizadas para o período selecionado.";
                }

                if (msgErro != string.Empty)
                {
                    drSolicitacao.DESCERRO = msgErro;
                }
            }
            catch (Exception ex)
            {
                if (metodoErro == null) metodoErro = "ProcessarItgSolicitacaoDet2";
                drSolicitacao.DESCERRO = "Ocorreu um erro: " + ex.Message + " Detalhe: " + ex.StackTrace;
                throw new Exception(ex.Message + " Detalhe: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds the file text for one collection as an ordered list of records: signature and
        /// header (type 1) first, then one detail record (type 2) per service, then a footer (type
        /// 99). Estrutura turns the list into the final text.
        /// </summary>
        private string GerarArquivoSolicitacaoDet2(Integrador_Maker.Classes.DadosProdata.DsDADOSPRODATA.COLETACABECALHORow drColeta)
        {
            try
            {
                Integrador_Maker.Classes.Estrutura.Estrutura_ItgSolicitacaoDet2 estruturaDet2 = new Integrador_Maker.Classes.Estrutura.Estrutura_ItgSolicitacaoDet2();
                List<Integrador_Maker.Classes.Estrutura.Estrutura_ItgSolicitacaoDet2> listaEstrutura = new List<Integrador_Maker.Classes.Estrutura.Estrutura_ItgSolicitacaoDet2>();

                estruturaDet2.LoadStructAssinatura(statusSetor, assinatura, recordSeparator);
                estruturaDet2.LoadStructCabecalho(1, versaoRegistro, versaoColector, 0, drColeta.CODEMPRESA, 0, drColeta.FUNCAOOPERADOR, drColeta.MATRICULA, drColeta.QTDESERVICO);
                // The struct is reloaded and added once per record; each Add stores a copy, whose
                // record type tells GetConteudoArquivoItgSolicitacaoDet2 which line to write.
                listaEstrutura.Add(estruturaDet2);

                Integrador_Maker.Classes.DadosProdata.DADOSPRODATA dadosProdataBO = new Integrador_Maker.Classes.DadosProdata.DADOSPRODATA();
                Integrador_Maker.Classes.DadosProdata.DsDADOSPRODATA.COLETADETALHEDataTable dtDetalhe = new Integrador_Maker.Classes.DadosProdata.DsDADOSPRODATA.COLETADETALHEDataTable();
                dtDetalhe = dadosProdataBO.GetColetaDetalheProdata(drColeta.TP_ID, drColeta.DP_ID, drColeta.CDE_ID, drColeta.CSE_ID, drColeta.COL_ID, connectionStringProdata);

                foreach (Integrador_Maker.Classes.DadosProdata.DsDADOSPRODATA.COLETADETALHERow drDetalhe in dtDetalhe)
                {
                    Integrador_Maker.Classes.DadosProdata.DsDADOSPRODATA.COLETADETALHEITEMDataTable dtItem = new Integrador_Maker.Classes.DadosProdata.DsDADOSPRODATA.COLETADETALHEITEMDataTable();
                    // Items are read per service using the five collection keys plus CTM_SRVID.
                    dtItem = dadosProdataBO.GetColetaDetalheItemProdata(drDetalhe.TP_ID, drDetalhe.DP_ID, drDetalhe.CDE_ID, drDetalhe.CSE_ID, drDetalhe.COL_ID, drDetalhe.CTM_SRVID, connectionStringProdata);

                    string linhaItens = string.Empty;
                    foreach (Integrador_Maker.Classes.DadosProdata.DsDADOSPRODATA.COLETADETALHEITEMRow drItem in dtItem)
                    {
                        // A non-zero fare is folded into the counter: NUMCONTSTATISTICO 3 and
                        // VALORPASSAGEM 4.50 give 3 + 450 = 453, while a fare of 0 keeps the plain
                        // counter 3.
                        estruturaDet2.LoadStructLinhaItem(
                            drItem.VALORPASSAGEM.Equals(0m) ? drItem.NUMCONTSTATISTICO : Convert.ToInt32(drItem.NUMCONTSTATISTICO + drItem.VALORPASSAGEM * 100),
                            drItem.VALORPASSAGEM, drItem.QTDEPASSAGEM);
                        // Items are concatenated into one string that is passed whole to the
                        // service's detail record; a service with no items passes an empty string.
                        linhaItens += estruturaDet2.linhaItem;
                    }

                    estruturaDet2.LoadStructLinha(2, versaoRegistro, drDetalhe.NUMSERVICO, drDetalhe.CARRO, drDetalhe.LINHA, drDetalhe.DATAHORAINICIO, drDetalhe.DATAHORAFIM,
                        drDetalhe.TURNO, drDetalhe.TOTALBOTOEIRA, drDetalhe.TOTALDINHEIRO, drDetalhe.QUANTIDADESTATISTICAL, linhaItens);
                    listaEstrutura.Add(estruturaDet2);
                }

                estruturaDet2.LoadStructRodape(99, versaoRegistro);
                listaEstrutura.Add(estruturaDet2);

                Integrador_Maker.Classes.Estrutura.Estrutura estrutura = new Integrador_Maker.Classes.Estrutura.Estrutura();
                return estrutura.GetConteudoArquivoItgSolicitacaoDet2(listaEstrutura);
            }
            catch (Exception ex)
            {
                metodoErro = "GerarArquivoSolicitacaoDet2";
                throw new Exception(ex.Message + " Detalhe: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Saves the given layout 2 rows in one transaction; here it is called with a single row
        /// per collection.
        /// </summary>
        private void GravarItgSolicitacaoDet2(global::Integrador.Classes.ItgSolicitacaoDet2.DsITGSOLICITACAODET2.ITGSOLICITACAODET2DataTable dtItgSolicitacaoDet2)
        {
            OracleTransaction tx = null;
            try
            {
                using (OracleConnection cnx = new OracleConnection(connectionStringVTManager_OracleClient))
                {
                    cnx.Open();
                    tx = cnx.BeginTransaction();
                    global::Integrador.Classes.ItgSolicitacaoDet2.ITGSOLICITACAODET2 itgSolicitacaoDet2 = new global::Integrador.Classes.ItgSolicitacaoDet2.ITGSOLICITACAODET2();
                    itgSolicitacaoDet2.Gravar(dtItgSolicitacaoDet2, cnx, tx);
                    tx.Commit();
                }
            }
            catch (Exception ex)
            {
                if (tx != null) { tx.Rollback(); }
                metodoErro = "GravarItgSolicitacaoDet2";
                throw new Exception(ex.Message + " Detalhe: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Sets COL_IMP to 1 on the one collection identified by its five key columns, in the
        /// database behind connectionStringProdata, inside its own committed transaction.
        /// </summary>
        private void ConfirmaImpProdata(decimal TP_ID, decimal DP_ID, decimal CDE_ID, decimal CSE_ID, decimal COL_ID)
        {
            using (OracleConnection cnx = new OracleConnection(connectionStringProdata))
            {
                OracleTransaction tx = null;
                try
                {
                    cnx.Open();
                    tx = cnx.BeginTransaction();
                    OracleCommand cmd = new OracleCommand();
                    cmd.Connection = cnx;
                    cmd.Transaction = tx;
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "UPDATE COLLECTS SET COL_IMP = :COL_IMP WHERE TP_ID = :TP_ID AND DP_ID = :DP_ID AND CDE_ID = :CDE_ID AND CSE_ID = :CSE_ID AND COL_ID = :COL_ID ";
                    cmd.Parameters.AddWithValue("TP_ID", TP_ID);
                    cmd.Parameters.AddWithValue("DP_ID", DP_ID);
                    cmd.Parameters.AddWithValue("CDE_ID", CDE_ID);
                    cmd.Parameters.AddWithValue("CSE_ID", CSE_ID);
                    cmd.Parameters.AddWithValue("COL_ID", COL_ID);
                    cmd.Parameters.AddWithValue("COL_IMP", 1);
                    cmd.ExecuteNonQuery();
                    tx.Commit();
                }
                catch (Exception ex)
                {
                    metodoErro = "ConfirmaImpProdata";
                    if (tx != null) { tx.Rollback(); }
                    throw new Exception(ex.Message + " Detalhe: " + ex.StackTrace);
                }
            }
        }

        #endregion "DET2 - Coletas Soft"

        #region "DET3"

        /// <summary>
        /// Inserts a single layout 3 row holding only the request id, then commits.
        /// GerarArquivoItgSolicitacaoDet3 reads the lines back by that id, so this commit must come
        /// first.
        /// </summary>
        private void ProcessarItgSolicitacaoDet3(global::Integrador.Classes.ItgSolicitacao.DsITGSOLICITACAO.ITGSOLICITACAORow drSolicitacao)
        {
            try
            {
                using (OracleConnection cnx = new OracleConnection(connectionStringVTManager_OracleClient))
                {
                    OracleTransaction tx = null;
                    try
                    {
                        cnx.Open();
                        tx = cnx.BeginTransaction();
                        global::Integrador.Classes.ItgSolicitacaoDet3.DsITGSOLICITACAODET3.ITGSOLICITACAODET3DataTable dtDet3 = new global::Integrador.Classes.ItgSolicitacaoDet3.DsITGSOLICITACAODET3.ITGSOLICITACAODET3DataTable();
                        dtDet3.AddITGSOLICITACAODET3Row(drSolicitacao.IDSOLICITACAO);
                        global::Integrador.Classes.ItgSolicitacaoDet3.ITGSOLICITACAODET3 itgSolicitacaoDet3 = new global::Integrador.Classes.ItgSolicitacaoDet3.ITGSOLICITACAODET3();
                        itgSolicitacaoDet3.Gravar(dtDet3, cnx, tx);
                        tx.Commit();
                    }
                    catch (Exception ex)
                    {
                        if (tx != null) { tx.Rollback(); }
                        throw new Exception(ex.Message + " Detalhe: " + ex.StackTrace);
                    }
                }
            }
            catch (Exception ex)
            {
                if (metodoErro == null) metodoErro = "ProcessarItgSolicitacaoDet3";
                drSolicitacao.DESCERRO = "Ocorreu um erro: " + ex.Message + " Detalhe: " + ex.StackTrace;
                throw new Exception(ex.Message + " Detalhe: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Reads the stored lines for the request and writes them to one or more files, starting a
        /// new file at each row with SEQLINHA 1. The query must return at least one row, and the
        /// first must have SEQLINHA 1; otherwise arquivo is still null when it is used. Such a
        /// failure ends in the catch below.
        /// </summary>
        private void GerarArquivoItgSolicitacaoDet3(global::Integrador.Classes.ItgSolicitacao.DsITGSOLICITACAO.ITGSOLICITACAORow drSolicitacao)
        {
            try
            {
                global::Integrador.Classes.ItgSolicitacaoDet3.DsITGSOLICITACAODET3.ITGSOLICITACAODET3_CONSULTADataTable dtConsulta = new global::Integrador.Classes.ItgSolicitacaoDet3.DsITGSOLICITACAODET3.ITGSOLICITACAODET3_CONSULTADataTable();
                global::Integrador.Classes.ItgSolicitacaoDet3.ITGSOLICITACAODET3 itgSolicitacaoDet3 = new global::Integrador.Classes.ItgSolicitacaoDet3.ITGSOLICITACAODET3();
                dtConsulta = itgSolicitacaoDet3.GetItgSolicitacaoDet3(drSolicitacao.IDSOLICITACAO.ToString(), connectionStringVTManager_OracleClient);

                DirectoryInfo diretorio = new DirectoryInfo(caminhoArquivoItgSolicitacaoDet3 + Path.DirectorySeparatorChar + drSolicitacao.IDSOLICITACAO.ToString() + Path.DirectorySeparatorChar);
                if (!diretorio.Exists) { diretorio.Create(); }

                StreamWriter arquivo = null;
                foreach (global::Integrador.Classes.ItgSolicitacaoDet3.DsITGSOLICITACAODET3.ITGSOLICITACAODET3_CONSULTARow drConsulta in dtConsulta)
                {
                    if (drConsulta.SEQLINHA == 1)
                    {
                        // The name is "CB", then DATAARQUIVO as two-digit day, month and year,
                        // then "01.REM". A later group with the same DATAARQUIVO gets the same
                        // name, and because append is false, that file is rewritten from that
                        // group on.
                        string nomeArquivo = "CB" + drConsulta.DATAARQUIVO.ToString("dd") + drConsulta.DATAARQUIVO.ToString("MM") + drConsulta.DATAARQUIVO.ToString("yy") + "01.REM";
                        if (arquivo != null) { arquivo.Close(); }
                        // Encoding.Default writes with the system's ANSI code page, unlike the
                        // ASCII used for layouts 1 and 2.
                        arquivo = new StreamWriter(diretorio.FullName + Path.DirectorySeparatorChar + nomeArquivo, false, Encoding.Default);
                    }
                    arquivo.WriteLine(drConsulta.LINHA);
                }
                // Only the last writer opened is closed here. Writers opened earlier are closed
                // when the next SEQLINHA 1 row arrives.
                arquivo.Close();
            }
            catch (Exception ex)
            {
                if (metodoErro == null) metodoErro = "GerarArquivoItgSolicitacaoDet3";
                drSolicitacao.DESCERRO = "Ocorreu um erro: " + ex.Message + " Detalhe: " + ex.StackTrace;
                throw new Exception(ex.Message + " Detalhe: " + ex.StackTrace);
            }
        }

        #endregion "DET3"

        #region "DET4"

        /// <summary>
        /// Same shape as ProcessarItgSolicitacaoDet3: one row with the request id, committed before
        /// GerarArquivoItgSolicitacaoDet4 queries the lines.
        /// </summary>
        private void ProcessarItgSolicitacaoDet4(global::Integrador.Classes.ItgSolicitacao.DsITGSOLICITACAO.ITGSOLICITACAORow drSolicitacao)
        {
            try
            {
                using (OracleConnection cnx = new OracleConnection(connectionStringVTManager_OracleClient))
                {
                    OracleTransaction tx = null;
                    try
                    {
                        cnx.Open();
                        tx = cnx.BeginTransaction();
                        global::Integrador.Classes.ItgSolicitacaoDet4.DsITGSOLICITACAODET4.ITGSOLICITACAODET4DataTable dtDet4 = new global::Integrador.Classes.ItgSolicitacaoDet4.DsITGSOLICITACAODET4.ITGSOLICITACAODET4DataTable();
                        dtDet4.AddITGSOLICITACAODET4Row(drSolicitacao.IDSOLICITACAO);
                        global::Integrador.Classes.ItgSolicitacaoDet4.ITGSOLICITACAODET4 itgSolicitacaoDet4 = new global::Integrador.Classes.ItgSolicitacaoDet4.ITGSOLICITACAODET4();
                        itgSolicitacaoDet4.Gravar(dtDet4, cnx, tx);
                        tx.Commit();
                    }
                    catch (Exception ex)
                    {
                        if (tx != null) { tx.Rollback(); }
                        throw new Exception(ex.Message + " Detalhe: " + ex.StackTrace);
                    }
                }
            }
            catch (Exception ex)
            {
                if (metodoErro == null) metodoErro = "ProcessarItgSolicitacaoDet4";
                drSolicitacao.DESCERRO = "Ocorreu um erro: " + ex.Message + " Detalhe: " + ex.StackTrace;
                throw new Exception(ex.Message + " Detalhe: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Same file logic as layout 3, with the same "CB" day-month-year "01.REM" naming, the same
        /// SEQLINHA 1 rule and the same requirement for a first row, writing under
        /// caminhoArquivoItgSolicitacaoDet4.
        /// </summary>
        private void GerarArquivoItgSolicitacaoDet4(global::Integrador.Classes.ItgSolicitacao.DsITGSOLICITACAO.ITGSOLICITACAORow drSolicitacao)
        {
            try
            {
                global::Integrador.Classes.ItgSolicitacaoDet4.DsITGSOLICITACAODET4.ITGSOLICITACAODET4_CONSULTADataTable dtConsulta = new global::Integrador.Classes.ItgSolicitacaoDet4.DsITGSOLICITACAODET4.ITGSOLICITACAODET4_CONSULTADataTable();
                global::Integrador.Classes.ItgSolicitacaoDet4.ITGSOLICITACAODET4 itgSolicitacaoDet4 = new global::Integrador.Classes.ItgSolicitacaoDet4.ITGSOLICITACAODET4();
                dtConsulta = itgSolicitacaoDet4.GetItgSolicitacaoDet4(drSolicitacao.IDSOLICITACAO.ToString(), connectionStringVTManager_OracleClient);

                DirectoryInfo diretorio = new DirectoryInfo(caminhoArquivoItgSolicitacaoDet4 + Path.DirectorySeparatorChar + drSolicitacao.IDSOLICITACAO.ToString() + Path.DirectorySeparatorChar);
                if (!diretorio.Exists) { diretorio.Create(); }

                StreamWriter arquivo = null;
                foreach (global::Integrador.Classes.ItgSolicitacaoDet4.DsITGSOLICITACAODET4.ITGSOLICITACAODET4_CONSULTARow drConsulta in dtConsulta)
                {
                    if (drConsulta.SEQLINHA == 1)
                    {
                        string nomeArquivo = "CB" + drConsulta.DATAARQUIVO.ToString("dd") + drConsulta.DATAARQUIVO.ToString("MM") + drConsulta.DATAARQUIVO.ToString("yy") + "01.REM";
                        if (arquivo != null) { arquivo.Close(); }
                        arquivo = new StreamWriter(diretorio.FullName + Path.DirectorySeparatorChar + nomeArquivo, false, Encoding.Default);
                    }
                    arquivo.WriteLine(drConsulta.LINHA);
                }
                arquivo.Close();
            }
            catch (Exception ex)
            {
                if (metodoErro == null) metodoErro = "GerarArquivoItgSolicitacaoDet4";
                drSolicitacao.DESCERRO = "Ocorreu um erro: " + ex.Message + " Detalhe: " + ex.StackTrace;
                throw new Exception(ex.Message + " Detalhe: " + ex.StackTrace);
            }
        }

        #endregion "DET4"

        #region "DET5"

        /// <summary>
        /// Same shape as the layout 3 and 4 Processar methods; the committed row lets
        /// GerarArquivoItgSolicitacaoDet5 query this request's lines.
        /// </summary>
        private void ProcessarItgSolicitacaoDet5(global::Integrador.Classes.ItgSolicitacao.DsITGSOLICITACAO.ITGSOLICITACAORow drSolicitacao)
        {
            try
            {
                using (OracleConnection cnx = new OracleConnection(connectionStringVTManager_OracleClient))
                {
                    OracleTransaction tx = null;
                    try
                    {
                        cnx.Open();
                        tx = cnx.BeginTransaction();
                        global::Integrador.Classes.ItgSolicitacaoDet5.DsITGSOLICITACAODET5.ITGSOLICITACAODET5DataTable dtDet5 = new global::Integrador.Classes.ItgSolicitacaoDet5.DsITGSOLICITACAODET5.ITGSOLICITACAODET5DataTable();
                        dtDet5.AddITGSOLICITACAODET5Row(drSolicitacao.IDSOLICITACAO);
                        global::Integrador.Classes.ItgSolicitacaoDet5.ITGSOLICITACAODET5 itgSolicitacaoDet5 = new global::Integrador.Classes.ItgSolicitacaoDet5.ITGSOLICITACAODET5();
                        itgSolicitacaoDet5.Gravar(dtDet5, cnx, tx);
                        tx.Commit();
                    }
                    catch (Exception ex)
                    {
                        if (tx != null) { tx.Rollback(); }
                        throw new Exception(ex.Message + " Detalhe: " + ex.StackTrace);
                    }
                }
            }
            catch (Exception ex)
            {
                if (metodoErro == null) metodoErro = "ProcessarItgSolicitacaoDet5";
                drSolicitacao.DESCERRO = "Ocorreu um erro: " + ex.Message + " Detalhe: " + ex.StackTrace;
                throw new Exception(ex.Message + " Detalhe: " + ex.StackTrace);
            }
        }

        private void GerarArquivoItgSolicitacaoDet5(global::Integrador.Classes.ItgSolicitacao.DsITGSOLICITACAO.ITGSOLICITACAORow drSolicitacao)
        {
            try
            {
                global::Integrador.Classes.ItgSolicitacaoDet5.DsITGSOLICITACAODET5.ITGSOLICITACAODET5_CONSULTADataTable dtConsulta = new global::Integrador.Classes.ItgSolicitacaoDet5.DsITGSOLICITACAODET5.ITGSOLICITACAODET5_CONSULTADataTable();
                global::Integrador.Classes.ItgSolicitacaoDet5.ITGSOLICITACAODET5 itgSolicitacaoDet5 = new global::Integrador.Classes.ItgSolicitacaoDet5.ITGSOLICITACAODET5();
                dtConsulta = itgSolicitacaoDet5.GetItgSolicitacaoDet5(drSolicitacao.IDSOLICITACAO.ToString(), connectionStringVTManager_OracleClient);

                DirectoryInfo diretorio = new DirectoryInfo(caminhoArquivoItgSolicitacaoDet5 + Path.DirectorySeparatorChar + drSolicitacao.IDSOLICITACAO.ToString() + Path.DirectorySeparatorChar);
                if (!diretorio.Exists) { diretorio.Create(); }

                StreamWriter arquivo = null;
                foreach (global::Integrador.Classes.ItgSolicitacaoDet5.DsITGSOLICITACAODET5.ITGSOLICITACAODET5_CONSULTARow drConsulta in dtConsulta)
                {
                    if (drConsulta.SEQLINHA == 1)
                    {
                        // The name uses the request's DATAINICIAL, not the row's date, plus the
                        // row's SEQRETORNO, as in "CN" + ddMMyy + "_2.RET" for SEQRETORNO 2.
                        // Different SEQRETORNO values give different files for the same request.
                        string nomeArquivo = "CN" + drSolicitacao.DATAINICIAL.ToString("dd") + drSolicitacao.DATAINICIAL.ToString("MM") + drSolicitacao.DATAINICIAL.ToString("yy") + "_" + drConsulta.SEQRETORNO.ToString() + ".RET";
                        if (arquivo != null) { arquivo.Close(); }
                        arquivo = new StreamWriter(diretorio.FullName + Path.DirectorySeparatorChar + nomeArquivo, false, Encoding.Default);
                    }
                    arquivo.WriteLine(drConsulta.LINHA);
                }
                arquivo.Close();
            }
            catch (Exception ex)
            {
                if (metodoErro == null) metodoErro = "GerarArquivoItgSolicitacaoDet5";
                drSolicitacao.DESCERRO = "Ocorreu um erro: " + ex.Message + " Detalhe: " + ex.StackTrace;
                throw new Exception(ex.Message + " Detalhe: " + ex.StackTrace);
            }
        }

        #endregion "DET5"

        #region "DET6 - Sodexo"

        /// <summary>
        /// Same as GerarSolicitacaoAutomaticamenteLayout2, but for BILHETAGEM_SODEXO and with a
        /// window of today only: DATAINICIAL and DATAFINAL are both today.
        /// </summary>
        private void GerarSolicitacaoAutomaticamenteLayout6()
        {
            OracleTransaction tx = null;
            try
            {
                using (OracleConnection cnx = new OracleConnection(connectionStringVTManager_OracleClient))
                {
                    int idSolicitacaoGerada = 0;
                    cnx.Open();
                    tx = cnx.BeginTransaction();

                    global::Integrador.Classes.ItgSolicitacao.DsITGSOLICITACAO.ITGSOLICITACAORow drSolicitacao =
                        new global::Integrador.Classes.ItgSolicitacao.DsITGSOLICITACAO.ITGSOLICITACAODataTable().NewITGSOLICITACAORow();
                    drSolicitacao.IDSOLICITACAO = 0;
                    drSolicitacao.IDLAYOUT = global::Integrador.Classes.DominioIT.DomTipoLayoutSolicitacao.BILHETAGEM_SODEXO.GetHashCode();
                    drSolicitacao.DATAINICIAL = DateTime.Today;
                    drSolicitacao.DATAFINAL = DateTime.Today;
                    drSolicitacao.IDUSUARIO = idUsuario;
                    drSolicitacao.DATAREGISTRO = DateTime.Now;
                    drSolicitacao.SITUACAO = 1;

                    global::Integrador.Classes.ItgSolicitacao.ITGSOLICITACAO itgSolicitacao = new global::Integrador.Classes.ItgSolicitacao.ITGSOLICITACAO();
                    idSolicitacaoGerada = Convert.ToInt32(itgSolicitacao.Gravar(drSolicitacao, Utils.Classes.AcoesPagina.Incluir, cnx, tx));

                    global::Integrador.Classes.ItgProcessamento.DsITGPROCESSAMENTO.ITGPROCESSAMENTORow drProcessamento =
                        new global::Integrador.Classes.ItgProcessamento.DsITGPROCESSAMENTO.ITGPROCESSAMENTODataTable().NewITGPROCESSAMENTORow();
                    drProcessamento.IDPROCESSAMENTO = 0;
                    drProcessamento.IDSOLICITACAO = idSolicitacaoGerada;
                    itgProcessamento.Gravar(drProcessamento, Utils.Classes.AcoesPagina.Incluir, cnx, tx);

                    tx.Commit();
                }
            }
            catch (Exception ex)
            {
                metodoErro = "GerarSolicitacaoAutomaticamenteLayout6";
                if (tx != null) { tx.Rollback(); }
                throw new Exception(ex.Message + " Detalhe: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Same shape as the other Processar methods for layouts 3 to 5; the committed row precedes
        /// the query in GerarArquivoItgSolicitacaoDet6.
        /// </summary>
        private void ProcessarItgSolicitacaoDet6(global::Integrador.Classes.ItgSolicitacao.DsITGSOLICITACAO.ITGSOLICITACAORow drSolicitacao)
        {
            try
            {
                using (OracleConnection cnx = new OracleConnection(connectionStringVTManager_OracleClient))
                {
                    OracleTransaction tx = null;
                    try
                    {
                        cnx.Open();
                        tx = cnx.BeginTransaction();
                        global::Integrador.Classes.ItgSolicitacaoDet6.DsITGSOLICITACAODET6.ITGSOLICITACAODET6DataTable dtDet6 = new global::Integrador.Classes.ItgSolicitacaoDet6.DsITGSOLICITACAODET6.ITGSOLICITACAODET6DataTable();
                        dtDet6.AddITGSOLICITACAODET6Row(drSolicitacao.IDSOLICITACAO);
                        global::Integrador.Classes.ItgSolicitacaoDet6.ITGSOLICITACAODET6 itgSolicitacaoDet6 = new global::Integrador.Classes.ItgSolicitacaoDet6.ITGSOLICITACAODET6();
                        itgSolicitacaoDet6.Gravar(dtDet6, cnx, tx);
                        tx.Commit();
                    }
                    catch (Exception ex)
                    {
                        if (tx != null) { tx.Rollback(); }
                        throw new Exception(ex.Message + " Detalhe: " + ex.StackTrace);
                    }
                }
            }
            catch (Exception ex)
            {
                if (metodoErro == null) metodoErro = "ProcessarItgSolicitacaoDet6";
                drSolicitacao.DESCERRO = "Ocorreu um erro: " + ex.Message + " Detalhe: " + ex.StackTrace;
                throw new Exception(ex.Message + " Detalhe: " + ex.StackTrace);
            }
        }

        private void GerarArquivoItgSolicitacaoDet6(global::Integrador.Classes.ItgSolicitacao.DsITGSOLICITACAO.ITGSOLICITACAORow drSolicitacao)
        {
            try
            {
                global::Integrador.Classes.ItgSolicitacaoDet6.DsITGSOLICITACAODET6.ITGSOLICITACAODET6_CONSULTADataTable dtConsulta = new global::Integrador.Classes.ItgSolicitacaoDet6.DsITGSOLICITACAODET6.ITGSOLICITACAODET6_CONSULTADataTable();
                global::Integrador.Classes.ItgSolicitacaoDet6.ITGSOLICITACAODET6 itgSolicitacaoDet6 = new global::Integrador.Classes.ItgSolicitacaoDet6.ITGSOLICITACAODET6();
                dtConsulta = itgSolicitacaoDet6.GetItgSolicitacaoDet6(drSolicitacao.IDSOLICITACAO.ToString(), connectionStringVTManager_OracleClient);

                // No request subfolder is added, so files from different requests with the same
                // DATAARQUIVO share the "CB…01.REM" name, and a later write replaces the earlier
                // file.
                DirectoryInfo diretorio = new DirectoryInfo(caminhoArquivoItgSolicitacaoDet6 + Path.DirectorySeparatorChar);
                if (!diretorio.Exists) { diretorio.Create(); }

                StreamWriter arquivo = null;
                foreach (global::Integrador.Classes.ItgSolicitacaoDet6.DsITGSOLICITACAODET6.ITGSOLICITACAODET6_CONSULTARow drConsulta in dtConsulta)
                {
                    if (drConsulta.SEQLINHA == 1)
                    {
                        string nomeArquivo = "CB" + drConsulta.DATAARQUIVO.ToString("dd") + drConsulta.DATAARQUIVO.ToString("MM") + drConsulta.DATAARQUIVO.ToString("yy") + "01.REM";
                        if (arquivo != null) { arquivo.Close(); }
                        arquivo = new StreamWriter(diretorio.FullName + Path.DirectorySeparatorChar + nomeArquivo, false, Encoding.Default);
                    }
                    arquivo.WriteLine(drConsulta.LINHA);
                }
                arquivo.Close();
            }
            catch (Exception ex)
            {
                if (metodoErro == null) metodoErro = "GerarArquivoItgSolicitacaoDet6";
                drSolicitacao.DESCERRO = "Ocorreu um erro: " + ex.Message + " Detalhe: " + ex.StackTrace;
                throw new Exception(ex.Message + " Detalhe: " + ex.StackTrace);
            }
        }

        #endregion "DET6 - Sodexo"

        #region "Email e Log"

        /// <summary>
        /// Sends one HTML mail through EmailHelper. enviaEmailCliente picks the recipient, sender,
        /// subject and body; erro then replaces sender, subject and body but keeps the chosen
        /// recipient. Both callers pass true, so the success bodies are always overwritten.
        /// </summary>
        private void EnviarEmail(bool erro, string msgErro)
        {
            string para = string.Empty;
            string remetente = string.Empty;
            string assuntoEmail = string.Empty;
            string corpo = string.Empty;
            try
            {
                if (enviaEmailCliente)
                {
                    para = destinatario;
                    remetente = nomeRemetente;
                    assuntoEmail = assunto;
                    corpo = "<p class='ecxMsoNormal'>Prezado Cliente,</p> <p class='ecxMsoNormal'>Informamos que a geração de arquivos solicitado para o serviço Integrador  foi realizada com sucesso.</p><p class='ecxMsoNormal'><strong>Data e Hora da Geração: </strong><span style='COLOR: red'> &nbsp;<strong>" + DateTime.Now.ToString("dd/MM/yyyy 'às' HH:mm'h'") + "</strong></span></p><p class='ecxMsoNormal'>&nbsp;</p><p class='ecxMsoNormal'>Esse email foi enviado automaticamente pelo sistema, por favor não responda.</p><p class='ecxMsoNormal'>&nbsp;</p><p class='ecxMsoNormal'>Cordialmente,</p><p class='ecxMsoNormal'><span style='FONT-FAMILY: 'Verdana', 'sans-serif'; FONT-SIZE: 10pt'>&nbsp;</span></p><p class='ecxMsoNormal'><span style='FONT-FAMILY: 'Verdana', 'sans-serif'; FONT-SIZE: 10pt'>Pribevio - Soluções em TI.<br /></span><span style='FONT-FAMILY: Wingdings; FONT-SIZE: 7.5pt'>(</span><span style='FONT-FAMILY: 'Times New Roman', 'serif'; FONT-SIZE: 12pt'> </span><span style='FONT-FAMILY: 'Verdana', 'sans-serif'; FONT-SIZE: 7.5pt'>&nbsp;(00)0000-0000 </span><span style='FONT-FAMILY: 'Verdana', 'sans-serif'; FONT-SIZE: 7.5pt'><br /></span></p>";
                }
                else
                {
                    para = destinatarioErro;
                    remetente = nomeRemetenteErro;
                    assuntoEmail = "Integrador " + nomeRemetenteErro;
                    corpo = "<p class='ecxMsoNormal'>Informamos que a geração de arquivos solicitado para o serviço Integrador  foi realizado com sucesso.</p><p class='ecxMsoNormal'><strong>Data e Hora da Geração: </strong><span style='COLOR: red'> &nbsp;<strong>" + DateTime.Now.ToString("dd/MM/yyyy 'às' HH:mm'h'") + "</strong></span></p><p class='ecxMsoNormal'>&nbsp;</p><p class='ecxMsoNormal'>Esse email foi enviado automaticamente pelo sistema, por favor não responda.</p>";
                }

                // The recipient stays as chosen above, so with enviaEmailCliente true, error
                // details go to destinatario.
                if (erro)
                {
                    remetente = nomeRemetenteErro;
                    assuntoEmail = assuntoErro;
                    corpo = "<p class='ecxMsoNormal'><strong>Data e Hora: </strong>" + DateTime.Now.ToString("dd/MM/yyyy 'às' HH:mm'h'") + "<p class='ecxMsoNormal'><strong>Erro Original: </strong>" + msgErro;
                }

                // Every branch above sets corpo, so this check passes on each call shown.
                if (corpo != string.Empty)
                {
                    // loginEmail serves as both the From address and the SMTP user, together with
                    // senhaEmail, emailSMTP, emailPort and enableSSL.
                    Utils.Classes.EmailHelper email = new Utils.Classes.EmailHelper(loginEmail, remetente, para, null, assuntoEmail, corpo, true, MailPriority.Normal,
                        emailSMTP, loginEmail, senhaEmail, emailPort, enableSSL, null);
                    email.EnviarEmail();
                    EventLog.WriteEntry("O serviço " + this.ServiceName + " enviou o Email para os destinatários.", EventLogEntryType.Information);
                }
            }
            catch (Exception ex)
            {
                // Send failures are written to the event log only, without an entry type, so they
                // appear as information entries and never reach the tick's error path.
                EventLog.WriteEntry("Ocorreu um erro no serviço " + this.ServiceName + " Erro Original: " + ex.Message + " " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Records a failure in the event log and in the error-log table. When a request was in
        /// progress, it also reloads that request, saves it with status 4 and the failure text, and
        /// deletes its queue row. Any exception in here is only written to the event log, so a
        /// failure inside it can leave the request in status 2 and the queue row in place.
        /// </summary>
        private void SalvarLogErro(string descricao, string siglaModulo, int idFuncionalidade, string modulo)
        {
            try
            {
                // metodoErro is read before OnElapsedTime resets it, so the entry names the method
                // recorded during the failed run.
                EventLog.WriteEntry("Ocorreu um erro no serviço " + this.ServiceName + " Método " + metodoErro + ". Erro Original: " + descricao, EventLogEntryType.Error);

                Sincronizador.Classes.LogErro.LOGERRO logErro = new Sincronizador.Classes.LogErro.LOGERRO();
                logErro.Inserir(DateTime.Now, idEmpresa, idUsuario, siglaModulo, idFuncionalidade, modulo, modulo, metodoErro, descricao, "", connectionStringVTManager_OracleClient);

                if (!string.IsNullOrEmpty(idSolicitacao))
                {
                    global::Integrador.Classes.ItgSolicitacao.ITGSOLICITACAO itgSolicitacao = new global::Integrador.Classes.ItgSolicitacao.ITGSOLICITACAO();
                    // Uses a null filter, unlike the "1" in the tick loop, so the request is found
                    // again after its status has already changed to 2.
                    global::Integrador.Classes.ItgSolicitacao.DsITGSOLICITACAO.ITGSOLICITACAORow drSolicitacao =
                        itgSolicitacao.GetItgSolicitacaoFindByIdSolicitacao(idSolicitacao, null, connectionStringVTManager_OracleClient);
                    if (drSolicitacao != null)
                    {
                        // The saved text is the full message with stack traces; the DESCERRO set
                        // on the old in-memory row during processing is not what gets stored.
                        drSolicitacao.DESCERRO = descricao;
                        AlteraSituacaoSolicitacao(4, drSolicitacao);
                        global::Integrador.Classes.ItgProcessamento.DsITGPROCESSAMENTO.ITGPROCESSAMENTORow drProcessamento =
                            itgProcessamento.GetItgProcessamentoFindByIdSolicitacao(drSolicitacao.IDSOLICITACAO.ToString(), connectionStringVTManager_OracleClient);
                        // The queue row is looked up by request id again, because the row object
                        // from the tick loop is not available here.
                        ExcluirProcessamento(drProcessamento);
                    }
                }
            }
            catch (Exception ex)
            {
                // Uses metodoErro's fixed text for this method, so the entry shows that logging
                // itself failed.
                EventLog.WriteEntry("Ocorreu um erro no serviço " + this.ServiceName + " Método SalvaLogErro.  Erro Original: " + ex.Message, EventLogEntryType.Error);
            }
        }

        #endregion "Email e Log"

        #endregion "Metodos"
    }
}
