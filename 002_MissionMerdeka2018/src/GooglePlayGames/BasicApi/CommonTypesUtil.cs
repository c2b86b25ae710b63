/*
 * Treats any response status whose numeric value is positive as success.
 */
namespace GooglePlayGames.BasicApi {
    public class CommonTypesUtil {
        public static bool StatusIsSuccess(ResponseStatus status) {
            return status > 0;
        }
    }
}
