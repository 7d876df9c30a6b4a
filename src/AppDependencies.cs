/*
 * Creates one shared set of managers and the server API client, held in a static instance that the
 * rest of the program reads.
 */
namespace Lorlevex
{
    public class AppDependencies
    {
        public static AppDependencies instance = new AppDependencies();

        public AuthManager authManager = new AuthManager();
        public ProgressManager progressManager = new ProgressManager();
        public DutyManager dutyManager = new DutyManager();
        public UserActionsManager userActionsManager = new UserActionsManager();
        public DataManager dataManager = new DataManager();
        public MistakesManager mistakesManager = new MistakesManager();
        public LorlevexApi lorlevexApi;

        public AppDependencies()
        {
            // Field initializers run before this body, so the four managers passed here already
            // exist.
            lorlevexApi = new LorlevexApi(authManager, progressManager, dutyManager, userActionsManager);
        }
    }
}
