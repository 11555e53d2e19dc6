namespace PelreMex.App.Controller.CheckProductKey
{
    /// <summary>
    /// プロダクトキーを暗号化，復号化します
    /// </summary>
    public interface IManageProductKey
    {
        /// <summary>
        /// プロダクトキーを作ります
        /// </summary>
        string CreateProductKey();


        /// <summary>
        /// プロダクトキーをチェックします
        /// </summary>
        bool CheckProductKey(string productKey);

        /// <summary>
        /// プロダクトキーを暗号化します(平文のプロダクトキー->暗号化されたプロダクトキー)
        /// </summary>
        string EncryptProductKey(string plainProductKey);

        /// <summary>
        /// プロダクトキーを復号化します(暗号化されたプロダクトキー->平文のプロダクトキー)
        /// </summary>
        string DecryptProductKey(string encryptedProductKey);
    }
}
