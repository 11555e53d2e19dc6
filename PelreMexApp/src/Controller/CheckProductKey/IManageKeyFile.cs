namespace PelreMex.App.Controller.CheckProductKey
{
    //*****************************
    // ProductKeyを保存する拡張子適当ファイルの操作インターフェース
    //*****************************
    public interface IManageKeyFile
    {
        /// <summary>
        /// 指定したパスにKeyファイルを作成します
        /// </summary>
        /// <param name="productKey">暗号化されたプロダクトキー</param>
        /// <param name="keyFilePath">keyFileを作成するパス</param>
        /// <returns>成否</returns>
        bool CreateKeyFile(string productKey, string keyFilePath);

        /// <summary>
        /// 指定したパスからKeyファイル(暗号化されたプロダクトキー)を読み出します
        /// </summary>
        /// <param name="keyFile">out 暗号化されたプロダクトキー</param>
        /// <param name="keyFilePath">keyFileを探しに行くパス</param>
        /// <returns>成否</returns>
        bool ReadKeyFile(out string keyFile, string keyFilePath);
    }
}
