/// <summary>
/// Declares a block cipher contract set up by Configure with a direction flag and parameters. Most
/// encrypt and decrypt steps come in two forms: one returns a new array, and one writes into a
/// caller buffer at an offset and returns an int. Finish returns a byte array, and Reset takes no
/// arguments.
/// </summary>
internal interface ICipherTransform
{
    string GetDescription();

    void Configure(bool forEncryption, ICipherParameters parameters);

    int GetBlockSize();

    int GetOutputSize(int length);

    int GetInputSize(int length);

    byte[] EncryptBlock(byte[] input);

    byte[] EncryptRange(byte[] input, int offset, int length);

    int EncryptInto(byte[] input, byte[] output, int outputOffset);

    int EncryptBlockInto(byte[] input, int inputOffset, int length, byte[] output, int outputOffset);

    byte[] Finish();

    byte[] DecryptBlock(byte[] input);

    byte[] DecryptRange(byte[] input, int offset, int length);

    int GetDecryptedLength(byte[] input, int offset);

    int DecryptInto(byte[] input, byte[] output, int outputOffset);

    int DecryptBlockInto(byte[] input, int inputOffset, int length, byte[] output, int outputOffset);

    void Reset();
}
