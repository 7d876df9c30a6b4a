/*
 * Runs one quiz session over the `trial` object, in one of two modes: an exam (trial.exam set)
 * with a countdown, or training (trial.trainingTheme set). The code expects exactly one of the two
 * to be set: Load branches on exam, while setupTimer and the answer handlers branch on
 * trainingTheme. Load shows an intro alert, starts the timer and shows the first question. Each
 * confirmed answer goes to trial.processAnswerWithIndex, and then checkTrialCompleted either
 * advances to the next question or shows the results. processExam builds and saves the exam JSON,
 * both for a finished exam and when the window is closed mid-exam; closingByApp separates those
 * two closing paths.
 */
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Lorlevex
{
    public class TrialForm : BaseForm
    {
        /// <summary>
        /// Taken when the form is constructed and logged as the start of a training session; exams
        /// use trial.startDate, which setupTimer sets instead.
        /// </summary>
        readonly DateTime startDate = DateTime.Now;

        /// <summary>
        /// Must be assigned before the form is shown, because Load dereferences it at once;
        /// AnswerStatusForm receives this same instance.
        /// </summary>
        internal Trial trial;
        /// <summary>
        /// Seconds left in the exam countdown, decremented once per timer tick.
        /// </summary>
        int seconds;
        Timer myTimer;
        /// <summary>
        /// Set just before each Close() in the results paths so that FormClosing does not treat the
        /// close as a cancellation and run processExam a second time.
        /// </summary>
        bool closingByApp;

        public TrialForm()
        {
            InitializeComponent();

            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        private void TrialForm_Load(object sender, EventArgs e)
        {
            if (trial.exam != null)
            {
                Text = "Зачёт";
                buttonCheck.Text = "Далее";
                var headerText = "Начинаем зачёт - допуск к новому занятию № " + trial.exam.exam_id;
                var questionsMessage = "Количество задач для допуска - " + trial.questions.Count;
                var timeMessage = "Время на выполнение - " + trial.exam.time + " минут";
                UIHelpers.showAlert("Сообщение", headerText + "\n\n" + questionsMessage + "\n\n" + timeMessage);
            }
            else
            {
                Text = "Тренировка";
                panelTimerStats.Visible = false;
                var headerText = "Начинаем работу над ошибками";
                var questionsMessage = "Количество задач для тренировки - " + trial.questions.Count;
                // A positive theme_id means practice on one theme; otherwise the error-review
                // wording stays.
                if (trial.trainingTheme.theme_id > 0)
                {
                    headerText = "Начинаем решение задач по теме № " + trial.trainingTheme.theme_id;
                    questionsMessage = "Количество задач для тренировки по этой теме - " + trial.questions.Count;
                }
                UIHelpers.showAlert("Сообщение", headerText + "\n\n" + questionsMessage);
            }

            // setupTimer runs after the intro alert, so the exam start time and countdown are set
            // from this point.
            setupTimer();
            displayQuestion();
        }

        void displayQuestion()
        {
            Question question = trial.currentQuestion();

            // Clears the previous selection so that a checked button does not carry over to the
            // new question.
            clearRadioButtons();

            labelTrialQuestion.Text = question.questionText;

            string counter = trial.getCurrentQuestionNumber() + "/" + trial.questions.Count;
            labelQuestionsCounter.Text = counter;

            Bitmap questionImage = trial.imageForQuestion(question);
            pictureBoxQuestionImage.Image = questionImage;
            pictureBoxQuestionImage.Visible = questionImage != null;

            // At most five answers can be shown; unused buttons are hidden and blanked, and
            // answers past the fifth get no button.
            RadioButton[] radioButtons = new RadioButton[] { radioButton1, radioButton2, radioButton3, radioButton4, radioButton5 };
            for (int i = 0; i < 5; i++)
            {
                RadioButton radioButton = radioButtons[i];

                if (i < question.answers.Count)
                {
                    radioButton.Visible = true;

                    Answer answer = question.answers[i];
                    string answerText = (i + 1) + ". " + answer.answerText;

                    // Measures the wrapped text at 470 px, narrower than the 500 px control, then
                    // adds 5 px of height. For example, a measured height of 45 gives a
                    // MinimumSize of 500×50, so long answers grow the button instead of being
                    // clipped.
                    Size prefListSize = new Size(470, int.MaxValue);
                    Size minSize = TextRenderer.MeasureText(answerText, radioButton.Font, prefListSize, TextFormatFlags.WordBreak);
                    minSize.Height += 5;
                    minSize.Width = 500;
                    radioButton.MinimumSize = minSize;
                    radioButton.Text = answerText;
                }
                else
                {
                    radioButton.Visible = false;
                    radioButton.Text = "";
                }
            }
        }

        void clearRadioButtons()
        {
            RadioButton[] radioButtons = new RadioButton[] { radioButton1, radioButton2, radioButton3, radioButton4, radioButton5 };
            for (int i = 0; i < 5; i++)
            {
                radioButtons[i].Checked = false;
            }
        }

        /// <summary>
        /// Returns the 0–4 position of the checked button, or -1 if none is checked; it matches the
        /// question.answers index because displayQuestion fills the buttons in that order.
        /// </summary>
        int selectedRadioIndex()
        {
            RadioButton[] radioButtons = new RadioButton[] { radioButton1, radioButton2, radioButton3, radioButton4, radioButton5 };
            for (int i = 0; i < 5; i++)
            {
                if (radioButtons[i].Checked) return i;
            }
            return -1;
        }

        void setupTimer()
        {
            if (trial.trainingTheme != null)
            {
                hideTimerLabels();

                return;
            }

            trial.startDate = DateTime.Now;
            // Converts minutes to seconds, for example 20 → 1200.
            seconds = trial.exam.time * 60;
            string startedLabelText = "Начало зачёта: " + trial.startDate.ToString("HH:mm");
            label2.Text = startedLabelText;
            // Fills the countdown label before the first tick. Because timerTick decrements first,
            // a 20-minute exam shows 00:19:59 straight away.
            timerTick(null, null);
            createTimer();
        }

        void createTimer()
        {
            myTimer = new Timer();
            myTimer.Tick += new EventHandler(timerTick);
            myTimer.Interval = 1000;
            myTimer.Start();
        }

        void hideTimerLabels()
        {
            label2.Visible = false;
            label3.Visible = false;
        }

        private void buttonCheck_Click(object sender, EventArgs e)
        {
            int selectedIndex = selectedRadioIndex();
            // With nothing selected, the click does nothing.
            if (selectedIndex < 0) return;

            trial.processAnswerWithIndex(selectedIndex);

            // Only the exam path advances from here; in training, the trial and this form are
            // handed to the modal status dialog instead.
            if (trial.trainingTheme != null)
            {
                var answerStatusForm = new AnswerStatusForm();
                answerStatusForm.trial = trial;
                answerStatusForm.trialForm = this;
                // Centres the dialog horizontally and places its top 110 px above the bottom edge
                // of this form.
                answerStatusForm.Location = new Point(Location.X + Size.Width / 2 - answerStatusForm.Size.Width / 2, Location.Y + Size.Height - 110);
                answerStatusForm.ShowDialog();
            }
            else
            {
                checkTrialCompleted();
            }
        }

        internal void checkTrialCompleted()
        {
            if (trial.isCompleted())
            {
                if (trial.trainingTheme != null)
                {
                    displayTrainingResults();
                }
                else
                {
                    displayExamResults();
                }
                return;
            }

            // Moves the trial to its next question before the view is redrawn from
            // trial.currentQuestion().
            trial.searchNextQuestion();
            displayQuestion();
        }

        void timerTick(object myObject, EventArgs myEventArgs)
        {
            seconds--;
            // Clamps at zero, so the label shows 00:00:00 when time runs out, and that value
            // triggers the results.
            if (seconds < 0) seconds = 0;

            // Splits into hours, minutes and seconds, for example 3725 → 01:02:05.
            string text = string.Format("Осталось: {0:00}:{1:00}:{2:00}", (seconds / 3600), (seconds / 60) % 60, seconds % 60);
            label3.Text = text;
            if (seconds == 0)
            {
                displayExamResults();
            }
        }

        void invalidateTimer()
        {
            // The null check lets both the results path and FormClosing call this without stopping
            // a timer twice; training never creates one.
            if (myTimer == null) return;

            myTimer.Stop();
            myTimer = null;
        }

        void displayExamResults()
        {
            invalidateTimer();
            trial.endDate = DateTime.Now;

            JObject resultJson = processExam();

            bool isLocked = false;
            // When the last exam is passed, the lection viewer opens on the last available lection
            // name before the results appear, and isLocked then skips the duty check. This needs
            // lectionNames to be non-empty.
            if ((trial.exam.isLast) && (trial.getExamResult() == Trial.EXAM_COMPLETED))
            {
                isLocked = true;

                var allLections = deps.progressManager.visibleLections();
                var lectionNames = trial.mFile.getAvailableLectionNames(allLections);
                var lastLection = lectionNames[lectionNames.Count - 1];
                LectionsViewerForm lectionsViewerForm = new LectionsViewerForm();
                lectionsViewerForm.selectedTheme = lastLection;
                lectionsViewerForm.ShowDialog();
            }

            ResultsViewerForm resultsViewerForm = new ResultsViewerForm();
            resultsViewerForm.resultJson = resultJson;
            if ((!isLocked) && (deps.dutyManager.getIncompleteDuties().Count > 0))
            {
                resultsViewerForm.checkDuties = true;
            }
            resultsViewerForm.ShowDialog();

            closingByApp = true;
            Close();
        }

        void displayTrainingResults()
        {
            int themeId = trial.trainingTheme.theme_id;
            deps.progressManager.checkCanUnlockNextLevel(themeId);

            var questionsCount = trial.questions.Count;
            var correctAnswersCount = trial.correctAnswersCount();
            var errorsCount = trial.getErrorsCount(true);
            // Counts questions added beyond the initial set; for example, 10 initial and 13 now
            // gives 3. The larger of this and the error count is passed to the duty check.
            var newErrorsCount = questionsCount - trial.initialQuestionsCount;
            var maxErrorsCount = Math.Max(errorsCount, newErrorsCount);

            bool completed = deps.dutyManager.checkCanCompleteDuty(themeId, maxErrorsCount);
            var endDate = DateTime.Now;
            if (completed)
            {
                // Both branches log the same figures; only the action name differs.
                deps.userActionsManager.logUserAction(startDate, endDate, "duty_completed", themeId, questionsCount, correctAnswersCount, trial.initialQuestionsCount);
            }
            else
            {
                deps.userActionsManager.logUserAction(startDate, endDate, "training_completed", themeId, questionsCount, correctAnswersCount, trial.initialQuestionsCount);
            }

            string infoText = "Всего вопросов: " + trial.questions.Count + "\n";
            infoText += "Верных ответов: " + trial.correctAnswersCount() + "\n";
            // The percentage is truncated, not rounded: 7 of 9 gives 700/9 ≈ 77.8, shown as 77%.
            infoText += ((int)((double)(trial.correctAnswersCount() * 100) / trial.questions.Count)).ToString() + "%";
            UIHelpers.showAlert("Вопросов больше нет!", infoText);
            closingByApp = true;
            Close();
        }

        /// <summary>
        /// The designer hides these three buttons. This one answers with the index of the last
        /// answer marked right, or index 0 if none is marked.
        /// </summary>
        private void buttonTrialPlus_Click(object sender, EventArgs e)
        {
            int rightIndex = 0;
            foreach (var answer in trial.currentQuestion().answers)
            {
                if (answer.isRight)
                {
                    rightIndex = trial.currentQuestion().answers.IndexOf(answer);
                }
            }
            trial.processAnswerWithIndex(rightIndex);
            checkTrialCompleted();
        }

        private void buttonTrialEqual_Click(object sender, EventArgs e)
        {
            // Keeps answering correctly until the trial completes; each pass also shows the next
            // question or, at the end, the results.
            while (!trial.isCompleted())
            {
                buttonTrialPlus_Click(null, null);
            }
        }

        /// <summary>
        /// Answers with the index of the last answer not marked right, or index 0 if every answer
        /// is right.
        /// </summary>
        private void buttonTrialMinus_Click(object sender, EventArgs e)
        {
            int wrongIndex = 0;
            foreach (var answer in trial.currentQuestion().answers)
            {
                if (!answer.isRight)
                {
                    wrongIndex = trial.currentQuestion().answers.IndexOf(answer);
                }
            }
            trial.processAnswerWithIndex(wrongIndex);
            checkTrialCompleted();
        }

        /// <summary>
        /// on close by cross button
        /// </summary>
        private void TrialForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only an exam closed by the user is recorded, and it is marked cancelled; the
            // returned JSON is not used here.
            if ((!closingByApp) && (trial.exam != null))
            {
                //cancelled
                invalidateTimer();
                trial.isCancelled = true;
                trial.endDate = DateTime.Now;
                processExam();
            }
        }

        /// <summary>
        /// The JSON is always built and returned, for ResultsViewerForm. Levels, saved results and
        /// duty checks are updated only when trial.isDefect() is false.
        /// </summary>
        JObject processExam()
        {
            JObject createdExamJSON = deps.progressManager.createExamJSONObject(trial);
            if (!trial.isDefect())
            {
                deps.progressManager.updateLevels(trial);
                var list = deps.progressManager.saveTrialResults(createdExamJSON);
                deps.dutyManager.checkTrialForDuties(list, createdExamJSON);
            }
            return createdExamJSON;
        }

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;

        private FlowLayoutPanel flowLayoutPanel1;
        private PictureBox pictureBoxQuestionImage;
        private Label labelTrialQuestion;
        private FlowLayoutPanel flowLayoutPanelRadioButtons;
        private RadioButton radioButton1;
        private RadioButton radioButton2;
        private RadioButton radioButton3;
        private RadioButton radioButton4;
        private RadioButton radioButton5;
        private FlowLayoutPanel flowLayoutPanelTrialArea;
        private FlowLayoutPanel flowLayoutPanelMain;
        private Panel panelTimerStats;
        private Panel panelControls;
        private Button buttonTrialMinus;
        private Button buttonTrialEqual;
        private Button buttonTrialPlus;
        private Button buttonCheck;
        private Label label3;
        private Label label2;
        private Label labelQuestionsCounter;

        /// <summary>
        /// Lays out a fixed 500 px column (question label, 500×210 zoomed image, answer buttons,
        /// control buttons) with the stats strip below it. It also wires Load, FormClosing and the
        /// button clicks, so these handlers run only through these subscriptions.
        /// </summary>
        private void InitializeComponent()
        {
            flowLayoutPanel1 = new FlowLayoutPanel();
            labelTrialQuestion = new Label();
            pictureBoxQuestionImage = new PictureBox();
            flowLayoutPanelRadioButtons = new FlowLayoutPanel();
            radioButton1 = new RadioButton();
            radioButton2 = new RadioButton();
            radioButton3 = new RadioButton();
            radioButton4 = new RadioButton();
            radioButton5 = new RadioButton();
            panelControls = new Panel();
            buttonTrialMinus = new Button();
            buttonTrialEqual = new Button();
            buttonTrialPlus = new Button();
            buttonCheck = new Button();
            flowLayoutPanelTrialArea = new FlowLayoutPanel();
            flowLayoutPanelMain = new FlowLayoutPanel();
            panelTimerStats = new Panel();
            labelQuestionsCounter = new Label();
            label3 = new Label();
            label2 = new Label();
            flowLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)pictureBoxQuestionImage).BeginInit();
            flowLayoutPanelRadioButtons.SuspendLayout();
            panelControls.SuspendLayout();
            flowLayoutPanelTrialArea.SuspendLayout();
            flowLayoutPanelMain.SuspendLayout();
            panelTimerStats.SuspendLayout();
            SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            flowLayoutPanel1.Controls.Add(labelTrialQuestion);
            flowLayoutPanel1.Controls.Add(pictureBoxQuestionImage);
            flowLayoutPanel1.Controls.Add(flowLayoutPanelRadioButtons);
            flowLayoutPanel1.Controls.Add(panelControls);
            flowLayoutPanel1.Dock = DockStyle.Fill;
            flowLayoutPanel1.FlowDirection = FlowDirection.TopDown;
            flowLayoutPanel1.WrapContents = false;
            flowLayoutPanel1.Location = new Point(0, 0);
            flowLayoutPanel1.Margin = new Padding(0);
            flowLayoutPanel1.MaximumSize = new Size(500, 0);
            flowLayoutPanel1.MinimumSize = new Size(500, 0);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(500, 474);
            flowLayoutPanel1.TabIndex = 0;
            // 
            // labelTrialQuestion
            // 
            labelTrialQuestion.AutoSize = true;
            labelTrialQuestion.Font = new Font("Arial", 15F, FontStyle.Regular, GraphicsUnit.Point, 204);
            labelTrialQuestion.ForeColor = Color.FromArgb(43, 103, 17);
            labelTrialQuestion.Location = new Point(3, 0);
            labelTrialQuestion.MaximumSize = new Size(500, 0);
            labelTrialQuestion.MinimumSize = new Size(500, 0);
            labelTrialQuestion.Name = "labelTrialQuestion";
            labelTrialQuestion.Padding = new Padding(0, 0, 0, 3);
            labelTrialQuestion.Size = new Size(500, 26);
            labelTrialQuestion.TabIndex = 0;
            labelTrialQuestion.Text = "label1";
            labelTrialQuestion.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // pictureBoxQuestionImage
            // 
            pictureBoxQuestionImage.BackColor = SystemColors.Control;
            pictureBoxQuestionImage.Dock = DockStyle.Fill;
            pictureBoxQuestionImage.Location = new Point(0, 26);
            pictureBoxQuestionImage.Margin = new Padding(0);
            pictureBoxQuestionImage.MaximumSize = new Size(500, 210);
            pictureBoxQuestionImage.MinimumSize = new Size(500, 210);
            pictureBoxQuestionImage.Name = "pictureBoxQuestionImage";
            pictureBoxQuestionImage.Size = new Size(500, 210);
            pictureBoxQuestionImage.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBoxQuestionImage.TabIndex = 1;
            pictureBoxQuestionImage.TabStop = false;
            // 
            // flowLayoutPanelRadioButtons
            // 
            flowLayoutPanelRadioButtons.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            flowLayoutPanelRadioButtons.AutoSize = true;
            flowLayoutPanelRadioButtons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            flowLayoutPanelRadioButtons.Controls.Add(radioButton1);
            flowLayoutPanelRadioButtons.Controls.Add(radioButton2);
            flowLayoutPanelRadioButtons.Controls.Add(radioButton3);
            flowLayoutPanelRadioButtons.Controls.Add(radioButton4);
            flowLayoutPanelRadioButtons.Controls.Add(radioButton5);
            flowLayoutPanelRadioButtons.FlowDirection = FlowDirection.TopDown;
            flowLayoutPanelRadioButtons.WrapContents = false;
            flowLayoutPanelRadioButtons.Location = new Point(3, 241);
            flowLayoutPanelRadioButtons.Margin = new Padding(3, 5, 3, 3);
            flowLayoutPanelRadioButtons.Name = "flowLayoutPanelRadioButtons";
            flowLayoutPanelRadioButtons.Size = new Size(506, 130);
            flowLayoutPanelRadioButtons.TabIndex = 14;
            // 
            // radioButton1
            // 
            radioButton1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            radioButton1.AutoSize = true;
            radioButton1.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 204);
            radioButton1.Location = new Point(3, 3);
            radioButton1.MaximumSize = new Size(500, 0);
            radioButton1.MinimumSize = new Size(500, 0);
            radioButton1.Name = "radioButton1";
            radioButton1.Size = new Size(500, 20);
            radioButton1.TabIndex = 6;
            radioButton1.TabStop = true;
            radioButton1.Text = "radioButton1";
            radioButton1.UseVisualStyleBackColor = true;
            // 
            // radioButton2
            // 
            radioButton2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            radioButton2.AutoSize = true;
            radioButton2.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 204);
            radioButton2.Location = new Point(3, 29);
            radioButton2.MaximumSize = new Size(500, 0);
            radioButton2.MinimumSize = new Size(500, 0);
            radioButton2.Name = "radioButton2";
            radioButton2.Size = new Size(500, 20);
            radioButton2.TabIndex = 7;
            radioButton2.TabStop = true;
            radioButton2.Text = "radioButton2";
            radioButton2.UseVisualStyleBackColor = true;
            // 
            // radioButton3
            // 
            radioButton3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            radioButton3.AutoSize = true;
            radioButton3.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 204);
            radioButton3.Location = new Point(3, 55);
            radioButton3.MaximumSize = new Size(500, 0);
            radioButton3.MinimumSize = new Size(500, 0);
            radioButton3.Name = "radioButton3";
            radioButton3.Size = new Size(500, 20);
            radioButton3.TabIndex = 8;
            radioButton3.TabStop = true;
            radioButton3.Text = "radioButton3";
            radioButton3.UseVisualStyleBackColor = true;
            // 
            // radioButton4
            // 
            radioButton4.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            radioButton4.AutoSize = true;
            radioButton4.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 204);
            radioButton4.Location = new Point(3, 81);
            radioButton4.MaximumSize = new Size(500, 0);
            radioButton4.MinimumSize = new Size(500, 0);
            radioButton4.Name = "radioButton4";
            radioButton4.Size = new Size(500, 20);
            radioButton4.TabIndex = 9;
            radioButton4.TabStop = true;
            radioButton4.Text = "radioButton4";
            radioButton4.UseVisualStyleBackColor = true;
            // 
            // radioButton5
            // 
            radioButton5.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            radioButton5.AutoSize = true;
            radioButton5.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 204);
            radioButton5.Location = new Point(3, 107);
            radioButton5.MaximumSize = new Size(500, 0);
            radioButton5.MinimumSize = new Size(500, 0);
            radioButton5.Name = "radioButton5";
            radioButton5.Size = new Size(500, 20);
            radioButton5.TabIndex = 10;
            radioButton5.TabStop = true;
            radioButton5.Text = "radioButton5";
            radioButton5.UseVisualStyleBackColor = true;
            // 
            // panelControls
            // 
            panelControls.AutoSize = true;
            panelControls.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            panelControls.Controls.Add(buttonTrialMinus);
            panelControls.Controls.Add(buttonTrialEqual);
            panelControls.Controls.Add(buttonTrialPlus);
            panelControls.Controls.Add(buttonCheck);
            panelControls.Location = new Point(0, 374);
            panelControls.Margin = new Padding(0);
            panelControls.MaximumSize = new Size(500, 100);
            panelControls.MinimumSize = new Size(500, 100);
            panelControls.Name = "panelControls";
            panelControls.Size = new Size(500, 100);
            panelControls.TabIndex = 1;
            // 
            // buttonTrialMinus
            // 
            buttonTrialMinus.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            buttonTrialMinus.Location = new Point(358, 66);
            buttonTrialMinus.Name = "buttonTrialMinus";
            buttonTrialMinus.Size = new Size(36, 25);
            buttonTrialMinus.TabIndex = 13;
            buttonTrialMinus.Text = "-";
            buttonTrialMinus.UseVisualStyleBackColor = true;
            buttonTrialMinus.Visible = false;
            buttonTrialMinus.Click += buttonTrialMinus_Click;
            // 
            // buttonTrialEqual
            // 
            buttonTrialEqual.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            buttonTrialEqual.Location = new Point(358, 38);
            buttonTrialEqual.Name = "buttonTrialEqual";
            buttonTrialEqual.Size = new Size(36, 25);
            buttonTrialEqual.TabIndex = 12;
            buttonTrialEqual.Text = "=";
            buttonTrialEqual.UseVisualStyleBackColor = true;
            buttonTrialEqual.Visible = false;
            buttonTrialEqual.Click += buttonTrialEqual_Click;
            // 
            // buttonTrialPlus
            // 
            buttonTrialPlus.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            buttonTrialPlus.Location = new Point(358, 10);
            buttonTrialPlus.Name = "buttonTrialPlus";
            buttonTrialPlus.Size = new Size(36, 25);
            buttonTrialPlus.TabIndex = 11;
            buttonTrialPlus.Text = "+";
            buttonTrialPlus.UseVisualStyleBackColor = true;
            buttonTrialPlus.Visible = false;
            buttonTrialPlus.Click += buttonTrialPlus_Click;
            // 
            // buttonCheck
            // 
            buttonCheck.Anchor = AnchorStyles.None;
            buttonCheck.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            buttonCheck.Location = new Point(167, 10);
            buttonCheck.MaximumSize = new Size(166, 81);
            buttonCheck.MinimumSize = new Size(166, 81);
            buttonCheck.Name = "buttonCheck";
            buttonCheck.Size = new Size(166, 81);
            buttonCheck.TabIndex = 10;
            buttonCheck.Text = "Проверить";
            buttonCheck.UseVisualStyleBackColor = true;
            buttonCheck.Click += buttonCheck_Click;
            // 
            // flowLayoutPanelTrialArea
            // 
            flowLayoutPanelTrialArea.AutoSize = true;
            flowLayoutPanelTrialArea.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            flowLayoutPanelTrialArea.Controls.Add(flowLayoutPanel1);
            flowLayoutPanelTrialArea.Location = new Point(6, 6);
            flowLayoutPanelTrialArea.Name = "flowLayoutPanelTrialArea";
            flowLayoutPanelTrialArea.Size = new Size(500, 474);
            flowLayoutPanelTrialArea.TabIndex = 1;
            // 
            // flowLayoutPanelMain
            // 
            flowLayoutPanelMain.AutoSize = true;
            flowLayoutPanelMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            flowLayoutPanelMain.Controls.Add(flowLayoutPanelTrialArea);
            flowLayoutPanelMain.Controls.Add(panelTimerStats);
            flowLayoutPanelMain.Dock = DockStyle.Fill;
            flowLayoutPanelMain.FlowDirection = FlowDirection.TopDown;
            flowLayoutPanelMain.WrapContents = false;
            flowLayoutPanelMain.Location = new Point(0, 0);
            flowLayoutPanelMain.Name = "flowLayoutPanelMain";
            flowLayoutPanelMain.Padding = new Padding(3);
            flowLayoutPanelMain.Size = new Size(511, 646);
            flowLayoutPanelMain.TabIndex = 2;
            // 
            // panelTimerStats
            // 
            panelTimerStats.AutoSize = true;
            panelTimerStats.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            panelTimerStats.BackColor = SystemColors.Control;
            panelTimerStats.Controls.Add(labelQuestionsCounter);
            panelTimerStats.Controls.Add(label3);
            panelTimerStats.Controls.Add(label2);
            panelTimerStats.Dock = DockStyle.Fill;
            panelTimerStats.Location = new Point(6, 486);
            panelTimerStats.Margin = new Padding(3, 3, 3, 0);
            panelTimerStats.MaximumSize = new Size(500, 20);
            panelTimerStats.MinimumSize = new Size(500, 20);
            panelTimerStats.Name = "panelTimerStats";
            panelTimerStats.Size = new Size(500, 20);
            panelTimerStats.TabIndex = 4;
            // 
            // labelQuestionsCounter
            // 
            labelQuestionsCounter.Anchor = AnchorStyles.None;
            labelQuestionsCounter.BackColor = SystemColors.Control;
            labelQuestionsCounter.Location = new Point(167, 3);
            labelQuestionsCounter.Name = "labelQuestionsCounter";
            labelQuestionsCounter.Size = new Size(166, 14);
            labelQuestionsCounter.TabIndex = 2;
            labelQuestionsCounter.Text = "label1";
            labelQuestionsCounter.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            label3.Dock = DockStyle.Right;
            label3.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            label3.Location = new Point(380, 0);
            label3.Name = "label3";
            label3.Size = new Size(120, 20);
            label3.TabIndex = 1;
            label3.Text = "label3";
            label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            label2.Dock = DockStyle.Left;
            label2.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            label2.Location = new Point(0, 0);
            label2.Name = "label2";
            label2.Size = new Size(120, 20);
            label2.TabIndex = 0;
            label2.Text = "label2";
            label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // TrialForm
            // 
            AutoScaleDimensions = new SizeF(6F, 14F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ClientSize = new Size(511, 646);
            Controls.Add(flowLayoutPanelMain);
            Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            MaximizeBox = false;
            Name = "TrialForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "TrialForm";
            FormClosing += TrialForm_FormClosing;
            Load += TrialForm_Load;
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ((ISupportInitialize)pictureBoxQuestionImage).EndInit();
            flowLayoutPanelRadioButtons.ResumeLayout(false);
            flowLayoutPanelRadioButtons.PerformLayout();
            panelControls.ResumeLayout(false);
            flowLayoutPanelTrialArea.ResumeLayout(false);
            flowLayoutPanelTrialArea.PerformLayout();
            flowLayoutPanelMain.ResumeLayout(false);
            flowLayoutPanelMain.PerformLayout();
            panelTimerStats.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
