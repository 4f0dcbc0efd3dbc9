// Stand-in for the app store's billing service, which is not rebuilt here: it sells nothing, so every
// purchase is answered unpaid. Only a test's own call to AnswerPaidForTests makes it answer paid.
public static class InAppBilling
{
    static bool answerPaid;

    public static void AnswerPaidForTests(bool paid) { answerPaid = paid; }

    /// <summary>Asks the store to buy the product; true when it is paid.</summary>
    public static bool Purchase(string productId) { return answerPaid; }
}
