// Stand-in for the app store's billing: every purchase answers unpaid; only a test's own call to
// AnswerPaidInTest makes it answer paid.
using System;

namespace Billing
{
    public static class Store
    {
        static bool paid;

        public static bool Purchase(string productId)
        {
            Console.WriteLine("[store] " + productId + (paid ? ": paid" : ": not paid"));
            return paid;
        }

        public static void AnswerPaidInTest(bool answerPaid)
        {
            paid = answerPaid;
        }
    }
}
