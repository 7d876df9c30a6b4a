namespace Lorlevex
{
    class Constants
    {
        //tags
        public static int TAG_CHECK_UPDATES = 1;
        /// <summary>
        /// Tags are passed with API requests and come back to success and fail, so each one must
        /// stay distinct. LectionsChecker uses 0.
        /// </summary>
        public static int TAG_CHECK_LOCK_STATE = 3;
        public static int TAG_SYNC2 = 5;
        public static int TAG_CHECK_ADDITIONAL_QUESTIONS = 6;
        public static int TAG_GET_DUTY_SETTINGS = 7;
        public static string LORLEVEX = "lorlevex";

        /// <summary>
        /// These are static fields that are not readonly, so any code can reassign them at runtime.
        /// </summary>
        public static bool CUSTOM_BUILD_FOR_SCHOOL = true; //разные способы хранения пользователей на сервере
        public static bool V4_APP_WITHOUT_REGISTRATION = true; //с версии 4 вход без реги
        public static string VISIBLE_TRAININGS = "visibleTrainings"; //номера доступных тренажеров
        public static string IS_COMPLETED = "isCompleted";
        public static string CURRENT_LEVEL = "currentLevel";
        public static string VISIBLE_LECTIONS = "visibleLections";
        public static string RESULTS = "results";
        public static string USER_ACTIVITY_NEW = "userActivityNew"; //с версии 4 один массив
        public static string USER_DUTIES = "userDuties"; //номера дней, когда юзер был на дежурстве
        public static string SKIP_TIMES = "skipTimes"; //количество пропусков тренировок. больше 31 - выход из программы
        public static string APP_TOKEN = "appToken"; //уникальный идентификатор установки
        public static string APP_USER_NAME = "userName";
        public static string MAX_BLOCK = "maxBlock";
        public static string MAX_BLOCK_TEXT = "maxBlockText";
        /// <summary>
        /// Saved as JSON objects keyed by theme_id. The server entries carry https_link and date;
        /// the local entries carry only the date of the downloaded copy.
        /// </summary>
        public static string SERVER_LECTIONS = "serverLections";
        public static string LOCAL_LECTIONS = "localLections";
        public static string MODE_SELECTED = "modeSelected"; //выбран ли режим при первом входе
        public static string EXTENDED_MODE = "extendedMode"; //выбор расширенного режима при первом входе
        public static string SERVER_UUIDS = "serverUuids"; //айдишники для серверных лекций
        public static string USE_ADDITIONAL_QUESTIONS = "useAdditionalQuestions";
        public static string DUTY_SETTINGS = "dutySettings";

        public static int finalExamNumber = 28;
    }
}
