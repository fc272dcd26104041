/*
 * Singleton logger whose constructor sets its logger name to "Tutorial".
 */
using UnityEngine;

public sealed class TutorialLogger : LoggerSingleton<TutorialLogger> {

    /** Constructor */
    public TutorialLogger() {
        TutorialLogger.SetLoggerName("Tutorial");
    } /// TutorialLogger()

}
