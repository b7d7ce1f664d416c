using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace MainModule.Common
{
    public static class CommonModule
    {
        /// <summary>
        /// Tender kinds of a payment as stored in PayType: 1 cash, 2 card, 3 check, and the
        /// mixed kinds after them.
        /// </summary>
        public enum PAY_TYPE
        {
            NA = 0,
            CASH = 1,
            CARD = 2,
            CHECK = 3,
            CHEK = 3,
            CASH_CARD = 4,
            CASH_CHEK = 5,
            CARD_CHEK = 6,
            CASH_CARD_CHEK = 7
        }

        private const string cryptPassPhrase = "MainModule.Common.CommonModule";
        private static readonly byte[] cryptSalt = Encoding.ASCII.GetBytes("zSetting.Value");

        /// <summary>
        /// Encrypts a setting value (AES, key and IV derived from a fixed pass phrase) and returns
        /// it as Base64 text, short enough for zSetting.Value. DecryptString reverses it.
        /// </summary>
        public static string EncryptString(string plainText)
        {
            using (Aes aes = createAes())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
                    cs.Write(plainBytes, 0, plainBytes.Length);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// Reverses EncryptString. Text that was not made by EncryptString throws.
        /// </summary>
        public static string DecryptString(string cipherText)
        {
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            using (Aes aes = createAes())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(cipherBytes, 0, cipherBytes.Length);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        private static Aes createAes()
        {
            Aes aes = Aes.Create();
            using (Rfc2898DeriveBytes keyBytes = new Rfc2898DeriveBytes(cryptPassPhrase, cryptSalt, 1000))
            {
                aes.Key = keyBytes.GetBytes(32);
                aes.IV = keyBytes.GetBytes(16);
            }
            return aes;
        }

        /// <summary>
        /// The element of type T at a point of a control (e.g. the DataGridRow under the mouse),
        /// or null when there is none.
        /// </summary>
        public static T TryFindFromPoint<T>(UIElement reference, Point point) where T : DependencyObject
        {
            DependencyObject element = reference.InputHitTest(point) as DependencyObject;
            while (element != null && !(element is T))
                element = VisualTreeHelper.GetParent(element);
            return (T)element;
        }
    }
}
