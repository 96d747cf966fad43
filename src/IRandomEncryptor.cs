/*
 * Takes a caller-supplied RandomNumberGenerator for its single buffer-to-buffer operation,
 * alongside block and IV size queries.
 */
using System.Security.Cryptography;

internal interface IRandomEncryptor
{
    int GetBlockSize();

    int GetIVSize();

    int EncryptWithRandom(byte[] input, int inputOffset, int length, byte[] output, int outputOffset, RandomNumberGenerator random);
}
