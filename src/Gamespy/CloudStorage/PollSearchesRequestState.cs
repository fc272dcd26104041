/*
 * Names the stages of a poll-searches request, ending in Complete or CompleteWithError.
 */
namespace Gamespy.CloudStorage
{
    public enum PollSearchesRequestState
    {
        Beginning,
        SearchRequestPending,
        UpdateReceived,
        PollingInterval,
        ShuttingDown,
        CompleteWithError,
        Complete
    }
}
