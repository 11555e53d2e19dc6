/*
 * Declares internal password encryption and decryption; DecryptPassword is meant to turn
 * EncryptPassword output back into the plain text.
 */
namespace PelreMex.App.Model.N8000Password
{
    interface IManagePassword
    {
        /// <summary>
        /// パスワードを暗号化します(平文のパスワード->暗号化されたパスワード)
        /// </summary>
        string EncryptPassword(string plainTextPassword);

        /// <summary>
        /// パスワードを復号化します(暗号化されたパスワード->平文のパスワード)
        /// </summary>
        string DecryptPassword(string encryptedPassword);
    }
}
