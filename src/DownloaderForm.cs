/*
 * Downloads the course package and installs it, first asking the server for the current version
 * when no update details were passed in. On Shown it either calls checkUpdates with itself as
 * listener or starts the download at once. A successful reply becomes updateDict and starts the
 * download; a failed one goes to the failure path. The finished file is saved as tmp.asd in the
 * package directory and handed to FileUtils with the version. Success ends in
 * mainForm.filesDownloaded, while failure either quits the program or keeps the old data.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace Lorlevex
{
    /// <summary>
    /// Загрузка пакета с материалами курса. Без updateDict сначала запрашивает версию на сервере.
    /// </summary>
    public class DownloaderForm : BaseForm, LorlevexApi.ApiListener
    {
        public MainMenuForm mainForm;
        public JObject updateDict;

        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private ProgressBar progressBar1;

        public DownloaderForm()
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        private void DownloaderForm_Shown(object sender, EventArgs e)
        {
            if (updateDict == null)
            {
                deps.lorlevexApi.checkUpdates(Constants.TAG_CHECK_UPDATES, this);
                return;
            }
            startDownload();
        }

        public void success(int tag, JObject response)
        {
            // Any successful reply is taken as the update details, so it must hold the version and
            // link fields that startDownload reads.
            updateDict = response;
            startDownload();
        }

        public void fail(int tag, int errorCode)
        {
            downloadFailed();
        }

        private void startDownload()
        {
            label1.Text = "Загрузка материалов курса...";
            // Файлы с данными закрываются до скачки и замены
            deps.dataManager.closeDatFiles();
            // The version is read before the asynchronous download starts, so the completion
            // handler uses the value from this same reply.
            string version = (string)updateDict["version"];
            WebClient wc = new WebClient();
            wc.DownloadProgressChanged += (sender, e) =>
            {
                progressBar1.Value = e.ProgressPercentage;
            };
            wc.DownloadFileCompleted += (sender, e) =>
            {
                // On a download error the file is not prepared, and the failure path decides
                // whether the program can go on.
                if (e.Error != null)
                {
                    downloadFailed();
                    return;
                }
                FileUtils.prepareDownloadedFile(version);
                finish();
            };
            wc.DownloadFileAsync(new Uri((string)updateDict["link"]), Path.Combine(FileUtils.getAsdFilesDirectory(), "tmp.asd"));
        }

        //без данных работать нельзя - выходим, иначе остаёмся со старыми
        private void downloadFailed()
        {
            UIHelpers.showAlert("Ошибка", "Не удалось загрузить материалы курса. Пожалуйста, проверьте подключение к сети Интернет.");
            if (deps.dataManager.needDownloadAppData())
            {
                // Mono завершает по Application.Exit только внутренний модальный цикл и теряет выход
                // из скрытого главного меню: выход - из его цикла, после закрытия этой формы
                Close();
                mainForm.BeginInvoke(new Action(() =>
                {
                    Application.Exit();
                    Application.ExitThread();
                }));
                return;
            }
            finish();
        }

        //под Mono меню остаётся недоступным, если форму только скрыть, поэтому она ещё и закрывается
        private void finish()
        {
            mainForm.filesDownloaded(this);
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.progressBar1 = new ProgressBar();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new Size(360, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Проверка обновлений...";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new Point(12, 40);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(360, 23);
            this.progressBar1.TabIndex = 1;
            // 
            // DownloaderForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(384, 76);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "DownloaderForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Загрузка";
            this.Shown += new EventHandler(this.DownloaderForm_Shown);
            this.ResumeLayout(false);
        }
    }
}
