/*
 * Runs the main menu and the startup sequence of the program. On the first Shown it settles the
 * learning mode, opening a mode selection dialog if needed. It then makes sure the data package is
 * downloaded and reads the data files on a background worker, keeping every menu control hidden
 * behind a loading label until that read finishes. Each time the form is activated it refreshes
 * the button state and sends lock, additional-question, sync and duty requests with itself as the
 * listener. Replies arrive in success or fail and are told apart by their tag constant. The button
 * handlers check the max block first and open other forms modally, and several of them hide the
 * menu and hand it over as formToShow.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace Lorlevex
{
    public class MainMenuForm : BaseForm, LorlevexApi.ApiListener
    {
        /// <summary>
        /// Makes sure the welcome alert for unregistered users is shown at most once for each
        /// instance of the form.
        /// </summary>
        private bool welcomePresented = false;
        /// <summary>
        /// Once set, this flag is never cleared. The first time the last exam comes up, clicking
        /// only shows the warning, and the next click starts the exam.
        /// </summary>
        private bool lastExamWarningPresented = false;
        /// <summary>
        /// After the first sync failure alert is shown, later sync failures stay silent for the
        /// life of this form.
        /// </summary>
        private bool autoSyncErrorWarningPresented = false;

        private System.ComponentModel.IContainer components = null;
        private Button buttonRegister;
        private Button buttonExam;
        private Button buttonLections;
        private Button buttonTraining;
        private Button buttonResults;
        private Button buttonAbout;
        private Button buttonExit;
        private Label studentLabel;
        private Label loadStatusLabel;
        private Button buttonMyMistakes;
        private Button buttonAskQuestion;

        public MainMenuForm()
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        /// <summary>
        /// The controls are hidden from the start and only appear after readDataFiles finishes
        /// successfully.
        /// </summary>
        private void MainMenu_Load(object sender, EventArgs e)
        {
            viewHideButtons();
        }

        // MARK: Presenter

        private void MainMenu_Shown(object sender, EventArgs e)
        {
            // The handler unsubscribes itself, so the mode check and download sequence run only on
            // the first Shown and not each time the menu is shown again after Hide.
            Shown -= MainMenu_Shown;
            // Выбор режима
            bool isRegistered = deps.authManager.isRegistered();
            if (!isRegistered)
            {
                // Show extended mode for not registered
                deps.progressManager.setExtendedMode(true);
            }
            bool modeSelected = deps.progressManager.modeSelected();
            // A registered user with no stored mode gets the non-extended mode, and that counts as
            // a choice, so no dialog is shown.
            if (isRegistered && !modeSelected)
            {
                deps.progressManager.setExtendedMode(false);
                modeSelected = true;
            }
            // With no mode chosen, the menu stays hidden and startup does not go on here.
            // modeSelected continues it instead.
            if (!modeSelected)
            {
                ModeSelectForm modeSelectForm = new ModeSelectForm();
                modeSelectForm.mainMenu = this;
                this.Hide();
                modeSelectForm.ShowDialog();
                return;
            }

            downloadFilesIfNeeded();
        }

        /// <summary>
        /// Hides and closes the given form, then resumes startup at the download check, which shows
        /// the menu again on its read-only branch.
        /// </summary>
        public void modeSelected(Form form)
        {
            form.Hide();
            form.Close();
            downloadFilesIfNeeded();
        }

        /// <summary>
        /// Hides the given form, shows the menu again and starts reading the data files.
        /// </summary>
        public void filesDownloaded(System.Windows.Forms.Form form)
        {
            form.Hide();
            Show();
            readDataFiles();
        }

        /// <summary>
        /// When a download is needed, only the modal DownloaderForm is opened with this form as
        /// mainForm, and the data files are not read on this path.
        /// </summary>
        private void downloadFilesIfNeeded()
        {
            // Скачиваем исходный пакет данных
            if (deps.dataManager.needDownloadAppData())
            {
                DownloaderForm form = new DownloaderForm();
                form.mainForm = this;
                form.ShowDialog();
            }
            else
            {
                // The menu may have been hidden for mode selection; filesDownloaded shows it on the
                // other branch.
                Show();
                readDataFiles();
            }
        }

        private void viewHideButtons()
        {
            loadStatusLabel.Visible = true;
            setViewsVisibleState(false);
        }

        private void viewShowButtons()
        {
            loadStatusLabel.Visible = false;
            setViewsVisibleState(true);
        }

        private void setViewsVisibleState(bool newState)
        {
            // studentLabel is in this list as well, so the student line is hidden together with
            // the buttons while data loads.
            List<Control> buttons = new List<Control>() { buttonRegister, buttonExam, buttonLections, buttonTraining, buttonResults, buttonMyMistakes, buttonAskQuestion, buttonAbout, buttonExit, studentLabel };
            foreach (Control button in buttons)
            {
                button.Visible = newState;
            }
        }

        // Обработчик кнопки «Вход на новом устройстве»

        private void register_Click(object sender, EventArgs e)
        {
            // Once the whole course is completed, the button text reads "Сброс результатов", but
            // clicking it only shows this contact-the-administrator alert and never opens
            // registration.
            if (deps.progressManager.isCompleted())
            {
                // Пройден полностью
                UIHelpers.showAlert(null, "Если Вы хотите пройти повторный курс в приложении, свяжитесь пожалуйста с администратором Вашей автошколы.");
                return;
            }
            // Обычный вход
            RegistrationForm registrationForm = new RegistrationForm();
            registrationForm.mainForm = this;
            registrationForm.ShowDialog();
        }

        // Вызов начала зачета
        internal void startQuiz(Trial trial)
        {
            // Trials from the exam and the mistakes review both end up here. The menu is hidden
            // and passed in as formToShow.
            TrialForm trialForm = new TrialForm();
            trialForm.trial = trial;
            trialForm.formToShow = this;
            this.Hide();
            trialForm.ShowDialog();
        }

        internal void openLection(Theme t)
        {
            LectionsViewerForm l = new LectionsViewerForm();
            l.selectedTheme = t;
            l.ShowDialog();
        }

        // Обработчик кнопки «Зачёт»

        private void exam_Click(object sender, EventArgs e)
        {
            // The gates run in this order: max block, then finished training, then the duty
            // warning. Only if all three pass does the exam start.
            if (showMaxBlockIfNeeded())
            {
                return;
            }
            if (!checkTrainingCompleted())
            {
                return;
            }
            {
                string warning = deps.dutyManager.getDutyWarning();
                if (!String.IsNullOrEmpty(warning))
                {
                    UIHelpers.showAlert("Проблема с Вашим зачетом", warning);
                    return;
                }
            }

            startExamProcess();
        }

        private bool checkTrainingCompleted()
        {
            if (deps.progressManager.canStartExam() == false)
            {
                UIHelpers.showAlert(null, "Перед сдачей зачёта необходимо пройти тренировку");
                return false;
            }
            return true;
        }

        private void startExamProcess()
        {
            // The exam comes from the newest data file, at the level progressManager returns as
            // the next one, with or without additional questions as progress says.
            AsdFile file = deps.dataManager.getLastVersionFile();
            bool enableAdditionalQuestions = deps.progressManager.isAdditionalQuestionsEnabled();
            int lvl = deps.progressManager.nextLevel();
            Trial trial = file.loadExamForLevel(lvl, enableAdditionalQuestions);
            bool isLastExam = trial.exam.isLast;
            // When the exam is the last one, the first attempt only warns and returns without
            // starting it.
            if (isLastExam && !lastExamWarningPresented)
            {
                lastExamWarningPresented = true;
                UIHelpers.showAlert("Внимание!", "Это последний зачёт нашего курса. После его выполнения все задания станут недоступны. Если Вы хотите повторить пройденные темы, отложите сдачу зачёта и выберите в меню пункт \"Тренировка\".");
                return;
            }
            startQuiz(trial);
        }

        // Обработчик кнопки «Лекции»

        private void lections_Click(object sender, EventArgs e)
        {
            if (showMaxBlockIfNeeded())
            {
                return;
            }
            // In extended mode lectures open in the select-and-download form. Otherwise they open
            // in ThemeSelectForm with trainingMode false, the same form that training opens with
            // true.
            if (deps.progressManager.extendedMode())
            {
                LectionSelectAndDownloadForm form = new LectionSelectAndDownloadForm();
                form.mainMenu = this;
                form.ShowDialog();
            }
            else
            {
                ThemeSelectForm form = new ThemeSelectForm();
                form.mainMenu = this;
                form.trainingMode = false;
                form.ShowDialog();
            }
        }

        // Обработчик кнопки «Тренировка»

        private void training_Click(object sender, EventArgs e)
        {
            if (showMaxBlockIfNeeded())
            {
                return;
            }

            ThemeSelectForm form = new ThemeSelectForm();
            form.mainMenu = this;
            form.trainingMode = true;
            form.ShowDialog();
        }

        // Обработчик кнопки «Результаты занятий»

        private void results_Click(object sender, EventArgs e)
        {
            if (showMaxBlockIfNeeded())
            {
                return;
            }
            ResultsListForm resultsForm = new ResultsListForm();
            resultsForm.formToShow = this;
            this.Hide();
            resultsForm.ShowDialog();
        }

        // Обработчик кнопки «Мои ошибки»

        private void myMistakes_Click(object sender, EventArgs e)
        {
            if (showMaxBlockIfNeeded())
            {
                return;
            }
            // Answering Yes passes -1 to showMistakesForm for the all-mistakes choice. Answering
            // No asks for a count instead.
            DialogResult answer = MessageBox.Show("Показать все ошибки?", "Выберите режим", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (answer == DialogResult.Yes)
            {
                showMistakesForm(-1);
                return;
            }
            string answerString = ShowInputDialog("Сколько последних ошибок показать?", "10");
            int mistakes = 0;

            // Text that is not a number, zero, a negative number or the empty string from a closed
            // prompt all do nothing. For example "10" shows the 10 latest mistakes, while "0" or
            // "abc" shows nothing.
            if (int.TryParse(answerString, out mistakes) && mistakes > 0)
            {
                showMistakesForm(mistakes);
            }
        }

        /// <summary>
        /// Builds a fixed-size modal prompt by hand. It returns the typed text only when the prompt
        /// closes with OK, either through the button or through Enter, because the button is the
        /// AcceptButton. Any other close returns the empty string.
        /// </summary>
        private string ShowInputDialog(string text, string defaultValue)
        {
            Form prompt = new Form()
            {
                Width = 300,
                Height = 150,
                Text = "Ввод числа",
                StartPosition = FormStartPosition.CenterScreen
            };
            Label textLabel = new Label() { Left = 10, Top = 10, Text = text, Width = 280 };
            TextBox inputBox = new TextBox() { Left = 10, Top = 40, Width = 260, Text = defaultValue };
            Button confirmation = new Button() { Text = "OK", Left = 120, Top = 70, DialogResult = DialogResult.OK };
            prompt.Icon = Icon;
            prompt.MaximizeBox = false;
            prompt.MinimizeBox = false;
            // Setting both the minimum and maximum size to the current size keeps the user from
            // resizing the prompt.
            prompt.MaximumSize = prompt.Size;
            prompt.MinimumSize = prompt.Size;
            prompt.Controls.Add(inputBox);
            prompt.Controls.Add(confirmation);
            prompt.Controls.Add(textLabel);
            prompt.AcceptButton = confirmation;

            DialogResult result = prompt.ShowDialog();
            // The text is read before Dispose, because the TextBox is disposed together with the
            // prompt.
            string answer = inputBox.Text;
            prompt.Dispose();
            if (result == DialogResult.OK)
            {
                return answer;
            }
            return string.Empty;
        }

        private void showMistakesForm(int mistakes)
        {
            JArray results = deps.progressManager.getAllResults();
            // The count and all stored results go to mistakesManager. An empty id list shows an
            // alert and no quiz is started.
            List<string> ids = deps.mistakesManager.getLastNMistakes(mistakes, results);
            if (ids.Count == 0)
            {
                UIHelpers.showAlert("Ошибка", "У Вас пока нет повторяющихся ошибок");
                return;
            }
            // Builds a training trial from the question ids in the newest data file.
            Trial trial = deps.dataManager.getLastVersionFile().loadTrainingForIds(ids);
            startQuiz(trial);
        }

        private void askQuestion_Click(object sender, EventArgs e)
        {
            FaqForm f = new FaqForm();
            f.ShowDialog();
        }

        // Обработчик кнопки «О программе»

        private void about_Click(object sender, EventArgs e)
        {
            AboutForm aboutForm = new AboutForm();
            aboutForm.formToShow = this;
            this.Hide();
            aboutForm.ShowDialog();
        }

        // Обработчик кнопки «Выход»

        private void exit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void showUpdatesAvailable(JObject response)
        {
            // Cancel is offered only while the skip count is below 3. For example, at counts 0, 1
            // and 2 the update can be put off, and at 3 only OK is left.
            int skipTimes = deps.progressManager.getUpdateSkipTimesCount();
            MessageBoxButtons buttons = (skipTimes < 3) ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK;
            string text = "Появилась новая версия теоретического материала. Вам необходимо обновить архив с лекциями и задачами.";
            const string title = "Внимание!";
            // Cancel only raises the skip count. Any other result opens the downloader with the
            // server response as updateDict.
            if (MessageBox.Show(text, title, buttons) == DialogResult.Cancel)
            {
                // Отмена обновления
                deps.progressManager.addUpdateSkipTime();
                return;
            }
            DownloaderForm f = new DownloaderForm();
            f.mainForm = this;
            f.updateDict = response;
            f.ShowDialog();
        }

        // MARK: Connecting to API

        public void success(int tag, JObject response)
        {
            if (tag == Constants.TAG_CHECK_UPDATES)
            {
                string currentModelDate = deps.dataManager.getLastVersionFile().asdFileDate;
                string serverModelDate = (string)response["date"];
                if (!currentModelDate.Equals(serverModelDate))
                {
                    showUpdatesAvailable(response);
                    return;
                }
            }
            else if (tag == Constants.TAG_CHECK_LOCK_STATE)
            {
                // The flag and text are only stored here. showMaxBlockIfNeeded reads them back
                // when a gated button is clicked.
                JObject data = (JObject)response["data"];
                // Максимальная блокировка
                bool maxBlock = (bool)data["max_block"];
                string maxBlockText = (string)data["max_block_text"];
                deps.progressManager.setMaxBlock(maxBlock, maxBlockText);
                return;
            }
            else if (tag == Constants.TAG_CHECK_ADDITIONAL_QUESTIONS)
            {
                bool use = (bool)response["data"]["need_use_additional_questions"];
                deps.progressManager.setNeedUseAdditionalQuestions(use);
                return;
            }
            else if (tag == Constants.TAG_SYNC2)
            {
                // Progress is saved before the buttons are refreshed, because the saved data
                // decides whether the course counts as completed, and that drives the buttons.
                JObject data = (JObject)response["data"];
                bool reviewsAvailable = (bool)data["reviewsAvailable"];
                deps.progressManager.saveProgressData(data);
                if (reviewsAvailable)
                {
                    showNewMailAlert();
                }
                presenterUpdateButtons();
            }
            else if (tag == Constants.TAG_GET_DUTY_SETTINGS)
            {
                // The duty object is stored as its serialized JSON text.
                JObject duty = (JObject)response["data"]["duty"];
                deps.dutyManager.saveDutySettings(duty.ToString());
            }
        }

        // Показывает сообщение о новом ответе преподавателя по письму
        public void showNewMailAlert()
        {
            UIHelpers.showAlert("Внимание!", "Преподаватель прислал Вам новое письмо. Пожалуйста, проверьте почту.");
        }

        /// <summary>
        /// Only sync failures produce an alert, and only once. A blocked user gets no alert and
        /// does not set the flag. A missing network gets a connection hint, and every other code
        /// gets a contact-the-teacher message.
        /// </summary>
        public void fail(int tag, int errorCode)
        {
            if (tag != Constants.TAG_SYNC2 || autoSyncErrorWarningPresented)
            {
                return;
            }
            // Не предупреждать о повторном входе
            if (errorCode == LorlevexApi.ERROR_CODE_USER_BLOCKED)
            {
                return;
            }
            string title = "Ошибка автоматической синхронизации с сервером";
            string message;
            if (errorCode == LorlevexApi.ERROR_CODE_NO_NETWORK)
            {
                message = "Пожалуйста, проверьте подключение к сети Интернет";
            }
            else
            {
                message = "Пожалуйста, свяжитесь с преподавателем, если это сообщение продолжит появляться";
            }
            UIHelpers.showAlert(title, message);
            autoSyncErrorWarningPresented = true;
        }

        // Загрузка dat-файлов в фоне

        public void readDataFiles()
        {
            viewHideButtons();

            var bw = new System.ComponentModel.BackgroundWorker();

            bw.DoWork += (sender, e) =>
            {
                deps.dataManager.readDatFiles(deps.progressManager.extendedMode());
            };

            // BackgroundWorker raises RunWorkerCompleted on the UI thread when it is started from
            // there, so the controls can be touched here without Invoke.
            bw.RunWorkerCompleted += (sender, e) =>
            {
                // Without the data the buttons stay hidden; AsdFile has deleted a file it could
                // not read.
                if (e.Error != null)
                {
                    UIHelpers.showAlert("Ошибка", "Не удалось прочитать материалы курса: " + e.Error.Message);
                    return;
                }
                presenterShowButtons();
            };

            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Runs only after a successful data read. It shows and refreshes the buttons, shows the
        /// welcome alert once if the user is unregistered, and then asks the server for updates.
        /// </summary>
        private void presenterShowButtons()
        {
            viewShowButtons();
            presenterUpdateButtons();

            if (deps.authManager.isRegistered() == false && welcomePresented == false)
            {
                // Первый запуск без регистрации - показать приветствие
                UIHelpers.showAlert("Приветствие", "Вы установили обучающую программу Автоселф. Сейчас Вам доступны первые два занятия. Для перехода к ним нажмите кнопку \"Лекции\" в меню программы. После прочтения лекции выберите в меню пункт \"Тренировка\".\n\n\nДальнейшие занятия станут доступны после того как Вы введете логин и пароль, отправленные Вашей автошколой по электронной почте. Для этого выберите в меню программы кнопку \"Вход на новом устройстве\".\n\n\nЖелаем успехов!");
                welcomePresented = true;
            }

            // После вывода приветствия - проверяем обновления
            deps.lorlevexApi.checkUpdates(Constants.TAG_CHECK_UPDATES, this);
        }

        /// <summary>
        /// Button availability by state: a registered user who has not finished has every button
        /// enabled. An unregistered user has results, exam and mistakes disabled but keeps
        /// training. Once the course is completed, exam, training and mistakes are disabled.
        /// </summary>
        private void presenterUpdateButtons()
        {
            bool allCompleted = deps.progressManager.isCompleted();
            bool registered = deps.authManager.isRegistered();

            // btnRegister
            // While data files load, loadStatusLabel is shown and every menu control stays hidden.
            buttonRegister.Visible = !registered && !loadStatusLabel.Visible;
            buttonRegister.Text = allCompleted ? "Сброс результатов" : "Вход на новом устройстве";

            this.buttonResults.Enabled = registered;
            this.buttonExam.Enabled = registered && !allCompleted;
            this.buttonTraining.Enabled = !allCompleted;
            this.buttonMyMistakes.Enabled = registered && !allCompleted;

            // studentLabel
            string studentText = "Студент: ";
            // An unregistered user sees "-" in place of a name.
            studentText += (deps.authManager.isRegistered() ? deps.authManager.userName() : "-");
            studentLabel.Text = studentText;
        }

        // При активации формы проверяем блокировку
        private void MainMenu_Activated(object sender, EventArgs e)
        {
            presenterUpdateButtons();

            deps.lorlevexApi.checkLockState(Constants.TAG_CHECK_LOCK_STATE, this);

            if (deps.progressManager.extendedMode())
            {
                deps.lorlevexApi.checkAdditionalQuestionsState(Constants.TAG_CHECK_ADDITIONAL_QUESTIONS, this);
            }

            if (deps.authManager.isRegistered())
            {
                deps.lorlevexApi.sendResults(Constants.TAG_SYNC2, this);
                deps.lorlevexApi.getDutyRules(Constants.TAG_GET_DUTY_SETTINGS, this);
            }

            // The flag is cleared before the alert, because closing the alert activates the form
            // again and reruns this handler. If the flag were still set, the alert would repeat.
            if (deps.dataManager.showStartAlert == true)
            {
                // Показать первый alert
                deps.dataManager.showStartAlert = false;
                string message = "Сейчас Вы можете пройти две первых темы, которые состоят из лекции и тренировки. Новые темы будут добавляться после успешной сдачи зачетов. Для доступа к первому зачету у Вас должны быть пройдены тренировки №№ 1 и 2.";
                const string title = "Сообщение";
                UIHelpers.showAlert(title, message);
            }
        }

        // Проверка максимальной блокировки
        // Возвращает true, если блокировка активна и слой не должен быть показан
        private bool showMaxBlockIfNeeded()
        {
            bool maxBlock = deps.progressManager.getMaxBlock();
            string maxBlockText = deps.progressManager.getMaxBlockText();

            // A block needs both the flag and non-empty text. When the flag is set but the text is
            // empty, nothing is shown and the action goes ahead.
            if (maxBlock && !maxBlockText.Equals(""))
            {
                UIHelpers.showAlert("Сообщение", maxBlockText);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Disposes the designer component container, if one was created, before the base form is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the menu as a single column of 180x30 buttons at x=22, 36 pixels apart from
        /// y=60. buttonExit is the form's CancelButton, so Esc clicks it and exits the program, and
        /// with ControlBox off there is no title-bar close button.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonRegister = new System.Windows.Forms.Button();
            this.buttonExam = new System.Windows.Forms.Button();
            this.buttonLections = new System.Windows.Forms.Button();
            this.buttonTraining = new System.Windows.Forms.Button();
            this.buttonResults = new System.Windows.Forms.Button();
            this.buttonAbout = new System.Windows.Forms.Button();
            this.buttonExit = new System.Windows.Forms.Button();
            this.studentLabel = new System.Windows.Forms.Label();
            this.loadStatusLabel = new System.Windows.Forms.Label();
            this.buttonMyMistakes = new System.Windows.Forms.Button();
            this.buttonAskQuestion = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonRegister
            // 
            this.buttonRegister.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonRegister.Location = new System.Drawing.Point(22, 60);
            this.buttonRegister.Name = "buttonRegister";
            this.buttonRegister.Size = new System.Drawing.Size(180, 30);
            this.buttonRegister.TabIndex = 0;
            this.buttonRegister.Text = "Вход на новом устройстве";
            this.buttonRegister.UseVisualStyleBackColor = true;
            this.buttonRegister.Click += new System.EventHandler(this.register_Click);
            // 
            // buttonExam
            // 
            this.buttonExam.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonExam.Location = new System.Drawing.Point(22, 96);
            this.buttonExam.Name = "buttonExam";
            this.buttonExam.Size = new System.Drawing.Size(180, 30);
            this.buttonExam.TabIndex = 1;
            this.buttonExam.Text = "Зачёт";
            this.buttonExam.UseVisualStyleBackColor = true;
            this.buttonExam.Click += new System.EventHandler(this.exam_Click);
            // 
            // buttonLections
            // 
            this.buttonLections.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonLections.Location = new System.Drawing.Point(22, 132);
            this.buttonLections.Name = "buttonLections";
            this.buttonLections.Size = new System.Drawing.Size(180, 30);
            this.buttonLections.TabIndex = 2;
            this.buttonLections.Text = "Лекции";
            this.buttonLections.UseVisualStyleBackColor = true;
            this.buttonLections.Click += new System.EventHandler(this.lections_Click);
            // 
            // buttonTraining
            // 
            this.buttonTraining.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonTraining.Location = new System.Drawing.Point(22, 168);
            this.buttonTraining.Name = "buttonTraining";
            this.buttonTraining.Size = new System.Drawing.Size(180, 30);
            this.buttonTraining.TabIndex = 3;
            this.buttonTraining.Text = "Тренировка";
            this.buttonTraining.UseVisualStyleBackColor = true;
            this.buttonTraining.Click += new System.EventHandler(this.training_Click);
            // 
            // buttonResults
            // 
            this.buttonResults.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonResults.Location = new System.Drawing.Point(22, 204);
            this.buttonResults.Name = "buttonResults";
            this.buttonResults.Size = new System.Drawing.Size(180, 30);
            this.buttonResults.TabIndex = 5;
            this.buttonResults.Text = "Результаты занятий";
            this.buttonResults.UseVisualStyleBackColor = true;
            this.buttonResults.Click += new System.EventHandler(this.results_Click);
            // 
            // buttonAbout
            // 
            this.buttonAbout.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonAbout.Location = new System.Drawing.Point(22, 312);
            this.buttonAbout.Name = "buttonAbout";
            this.buttonAbout.Size = new System.Drawing.Size(180, 30);
            this.buttonAbout.TabIndex = 6;
            this.buttonAbout.Text = "О программе";
            this.buttonAbout.UseVisualStyleBackColor = true;
            this.buttonAbout.Click += new System.EventHandler(this.about_Click);
            // 
            // buttonExit
            // 
            this.buttonExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonExit.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonExit.Location = new System.Drawing.Point(22, 348);
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Size = new System.Drawing.Size(180, 30);
            this.buttonExit.TabIndex = 7;
            this.buttonExit.Text = "Выход";
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new System.EventHandler(this.exit_Click);
            // 
            // studentLabel
            // 
            this.studentLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.studentLabel.Location = new System.Drawing.Point(32, 16);
            this.studentLabel.Name = "studentLabel";
            this.studentLabel.Size = new System.Drawing.Size(160, 25);
            this.studentLabel.TabIndex = 8;
            this.studentLabel.Text = "label1";
            this.studentLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // loadStatusLabel
            // 
            this.loadStatusLabel.AutoSize = true;
            this.loadStatusLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.loadStatusLabel.Location = new System.Drawing.Point(82, 191);
            this.loadStatusLabel.Name = "loadStatusLabel";
            this.loadStatusLabel.Size = new System.Drawing.Size(61, 14);
            this.loadStatusLabel.TabIndex = 9;
            this.loadStatusLabel.Text = "Загрузка...";
            // 
            // buttonMyMistakes
            // 
            this.buttonMyMistakes.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonMyMistakes.Location = new System.Drawing.Point(22, 240);
            this.buttonMyMistakes.Name = "buttonMyMistakes";
            this.buttonMyMistakes.Size = new System.Drawing.Size(180, 30);
            this.buttonMyMistakes.TabIndex = 10;
            this.buttonMyMistakes.Text = "Мои ошибки";
            this.buttonMyMistakes.UseVisualStyleBackColor = true;
            this.buttonMyMistakes.Click += new System.EventHandler(this.myMistakes_Click);
            // 
            // buttonAskQuestion
            // 
            this.buttonAskQuestion.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonAskQuestion.Location = new System.Drawing.Point(22, 276);
            this.buttonAskQuestion.Name = "buttonAskQuestion";
            this.buttonAskQuestion.Size = new System.Drawing.Size(180, 30);
            this.buttonAskQuestion.TabIndex = 11;
            this.buttonAskQuestion.Text = "Задать вопрос";
            this.buttonAskQuestion.UseVisualStyleBackColor = true;
            this.buttonAskQuestion.Click += new System.EventHandler(this.askQuestion_Click);
            // 
            // MainMenuForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonExit;
            this.ClientSize = new System.Drawing.Size(224, 396);
            this.ControlBox = false;
            this.Controls.Add(this.loadStatusLabel);
            this.Controls.Add(this.studentLabel);
            this.Controls.Add(this.buttonExit);
            this.Controls.Add(this.buttonAbout);
            this.Controls.Add(this.buttonAskQuestion);
            this.Controls.Add(this.buttonMyMistakes);
            this.Controls.Add(this.buttonResults);
            this.Controls.Add(this.buttonTraining);
            this.Controls.Add(this.buttonLections);
            this.Controls.Add(this.buttonExam);
            this.Controls.Add(this.buttonRegister);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.MaximizeBox = false;
            this.Name = "MainMenuForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Автоселф";
            this.Activated += new System.EventHandler(this.MainMenu_Activated);
            this.Load += new System.EventHandler(this.MainMenu_Load);
            this.Shown += new System.EventHandler(this.MainMenu_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
