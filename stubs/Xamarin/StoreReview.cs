// Stands in for Plugin.StoreReview (not served as a package here): keeps each call so the host can show it.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.StoreReview
{
    public interface IStoreReview
    {
        void OpenStoreListing(string appId);
        void OpenStoreReviewPage(string appId);
        Task RequestReview(bool testMode);
    }

    public static class CrossStoreReview
    {
        /// <summary>Every call the app made, in order, e.g. "OpenStoreReviewPage com.example".</summary>
        public static List<string> Calls { get; } = new List<string>();

        public static IStoreReview Current { get; } = new StoreReviewImplementation();

        sealed class StoreReviewImplementation : IStoreReview
        {
            static void Keep(string call)
            {
                lock (Calls)
                {
                    Calls.Add(call);
                }
            }

            public void OpenStoreListing(string appId) => Keep("OpenStoreListing " + appId);

            public void OpenStoreReviewPage(string appId) => Keep("OpenStoreReviewPage " + appId);

            public Task RequestReview(bool testMode)
            {
                Keep("RequestReview testMode=" + testMode);
                return Task.CompletedTask;
            }
        }
    }
}
