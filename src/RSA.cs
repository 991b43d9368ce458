/*
 * Reads the RSA modulus and public exponent out of a Base64-encoded X.509 SubjectPublicKeyInfo by
 * calling Mono.Security.ASN1 through reflection.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;

class RSA
{
    public static void SimpleParseASN1(string publicKey, ref byte[] modulus, ref byte[] exponent)
    {
        byte[] x509 = Convert.FromBase64String(publicKey);

        Type type_ASN1 = Type.GetType("Mono.Security.ASN1");
        ConstructorInfo constructor_ASN1 = type_ASN1.GetConstructor(new Type[] { typeof(byte[]) });
        PropertyInfo property_Value = type_ASN1.GetProperty("Value");
        PropertyInfo property_Item = type_ASN1.GetProperty("Item");
        object ans1 = constructor_ASN1.Invoke(new object[] { x509 });
        // Item 1 of the outer SEQUENCE is the BIT STRING that wraps the key; its first content
        // byte is the unused-bits count, which the copy below drops before the inner RSAPublicKey
        // SEQUENCE is parsed.
        object subjectPublicKeyInfo = property_Item.GetValue(ans1, new object[] { 1 });
        byte[] subjectPublicKeyInfoBytes = (byte[])property_Value.GetValue(subjectPublicKeyInfo, null);
        byte[] x509Key = new byte[subjectPublicKeyInfoBytes.Length - 1];
        Array.Copy(subjectPublicKeyInfoBytes, 1, x509Key, 0, subjectPublicKeyInfoBytes.Length - 1);
        ans1 = constructor_ASN1.Invoke(new object[] { x509Key });
        // Inside RSAPublicKey, item 0 is the modulus INTEGER and item 1 is the exponent INTEGER.
        object modulusBytes = property_Item.GetValue(ans1, new object[] { 0 });
        object exponentBytes = property_Item.GetValue(ans1, new object[] { 1 });
        modulus = (byte[])property_Value.GetValue(modulusBytes, null);
        exponent = (byte[])property_Value.GetValue(exponentBytes, null);
    }
}
