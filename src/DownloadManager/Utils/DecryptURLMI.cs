namespace DownloadManager.Utils
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Management;
    using System.Security.Cryptography;
    /// <summary>
    /// Bit buffer in which bit i is bit (i % 8) of byte i / 8, least significant bit first. It also
    /// holds the routine that decodes scrambled addresses.
    /// </summary>
    internal class DecryptURLMI
	{
		public ushort BitLength;//total number of bits
		public byte[] Bytes;



        /// <summary>
        /// The input must be at least 4 bytes, and no longer than 8191 bytes so that its bit count
        /// fits the ushort length. The last 4 bytes hold the key and the swapped bits, and they are
        /// not part of the returned text.
        /// </summary>
        public static string DecryptURL(byte[] ary)
        {
			//Copy the data into a bit buffer.
			DecryptURLMI u = new DecryptURLMI((ushort)(ary.Length * 8));
			Array.Copy(ary, 0, u.Bytes, 0, ary.Length);
			//Read the decode key from the byte that starts 16 bits before the end.
			byte Modulation = u.GetByte(u.BitLength - 16, 8);
			//Subtract the decode key at every bit position, moving downward.
			u.SubtractModulation(Modulation, 0, u.BitLength - 25, 6, 1);
			
			//Swap 16 spread bits with the bits near the end.
			int Number = (u.BitLength - 32) / 4 / 8;
			// Inputs under 36 bytes give 0. Forcing 1 stops all 16 swaps from hitting bit 0.
			if (Number == 0) Number = 1;
			int Start = 0;
			for (int i = 0; i < 16; i++)
			{
				u.SwapBits(Start, u.BitLength - 32 + i);//Swap bits
				Start = Start + Number;
			}
			//Read all but the last 4 bytes as US-ASCII.
			string str = Encoding.ASCII.GetString(u.Bytes, 0, u.Bytes.Length - 4);
			return str;
		}
		public 
		DecryptURLMI(ushort length)
        {
			this.BitLength = length;
			// Rounds up to whole bytes, e.g. 12 bits -> 2 bytes.
			int BytesNecessary = BitLength / 8;
			if (length % 8 > 0) BytesNecessary++;
			Bytes = new byte[BytesNecessary];
        }
        public bool this[int index]
        {
            get 
            {
                //Calculate the Calc Byte for the given bool index
                int CalcByte = index / 8;
                //Calculate the remainder as ushort value
                //Position = index % 8
                int Position = index % 8;
                //Convert the byte to int
                int bCalcByte = Convert.ToInt16(this.Bytes[CalcByte]);
                //Shift 1 of we want to check the position
                int One = 1 << Position;
                //AND for Result
                int r = bCalcByte & One;
                if (r > 0)
                    return true;
                else
                    return false;
            }
            set 
            { 
                //Calculate the Calc Byte for the given bool index
                int CalcByte = index / 8;
                //Calculate the remainder as ushort value
                //Position = index % 8
                int Position = index % 8;
                
                if (value)
                {
                    //Shift 1 by the position and OR it with the original calc byte
                    int One = 1 << Position;
                    int CurrentValue = Convert.ToUInt16(this.Bytes[CalcByte]);
                    int Result1 = One | CurrentValue;
                    // A byte OR a single bit is at most 255, so ToByte cannot overflow.
                    byte Result2 = Convert.ToByte(Result1);
                    this.Bytes[CalcByte] = Result2;
                }
                else
                {
                    //Shift 1 by the position and NOT it.
                    int OneComplement = ~(1 << Position);
                    //AND it with the original byte
                    int CurrentValue = Convert.ToUInt16(this.Bytes[CalcByte]);
                    // The int complement ANDed with a byte value stays in 0..255.
                    int r1 = OneComplement & CurrentValue;
                    byte r2 = Convert.ToByte(r1);
                    this.Bytes[CalcByte] = r2;
                }
            }
        }
        /// <summary>
        /// Copies the low Length bits of Byte, so Length must be 8 or less.
        /// </summary>
        public void SetByte(byte Byte,int startIndex,int Length)
        {
            DecryptURLMI u = new DecryptURLMI((ushort)8);
            u.Bytes[0] = Byte;
            for (int i = 0; i < Length; i++)
                this[i + startIndex] = u[i];
        }
        public byte GetByte(int startIndex,int Length)
        {
            DecryptURLMI u = new DecryptURLMI((ushort)8);
            for(int i=0;i<Length;i++)
                u[i] = this[i + startIndex];
            return u.Bytes[0];
        }
        public void SetUInt16(ushort int16,int startIndex,int Length)
        {
            DecryptURLMI u = new DecryptURLMI((ushort)16);
            // Low byte first, matching how the indexer numbers bits.
            u.Bytes[1] = Convert.ToByte(int16 / 256);
            u.Bytes[0] = Convert.ToByte(int16 % 256);
            for (int i = 0; i < Length; i++)
                this[i + startIndex] = u[i];
        }
        public ushort GetUInt16(int startIndex, int Length)
        {
            DecryptURLMI u = new DecryptURLMI((ushort)16);
            for (int i = 0; i < Length; i++)
                u[i] = this[i + startIndex];
            return Convert.ToUInt16(u.Bytes[0] + u.Bytes[1] * 256);
        }
        public void SetInt32(int int32, int startIndex)
        {
            DecryptURLMI u = new DecryptURLMI((ushort)32);
            // BitConverter uses machine byte order, which is low byte first on little-endian
            // Windows.
            u.Bytes = BitConverter.GetBytes(int32);
            for (int i = 0; i < 32; i++)
    			this[i + startIndex] = u[i];
        }
        public void SetInt32Bits(int int32, int startIndex, int Length)
        {
            DecryptURLMI u = new DecryptURLMI((ushort)32);
            u.Bytes[3] = Convert.ToByte((int32 >> 24) % 256);
            u.Bytes[2] = Convert.ToByte((int32 >> 16) % 256);
            u.Bytes[1] = Convert.ToByte((int32 >> 8) % 256);
            u.Bytes[0] = Convert.ToByte(int32 % 256);
            for (int i = 0; i < Length; i++)
                this[i + startIndex] = u[i];
        }
        public int GetInt32Bits(int startIndex, int Length)
        {
            DecryptURLMI u= new DecryptURLMI((ushort)32);
            for (int i = 0; i < Length; i++)
                u[i] = this[i + startIndex];
            return Convert.ToInt32(u.Bytes[0] + u.Bytes[1] * 256 + u.Bytes[2] * 256 * 256 + u.Bytes[3] * 256 * 256 * 256);
        }
        public int GetInt32(int startIndex)
        {
            DecryptURLMI u = new DecryptURLMI((ushort)32);
            for (int i = 0; i < 32; i++)
                u[i] = this[i + startIndex];
            return Convert.ToInt32(BitConverter.ToInt32(u.Bytes,0));
        }
        /// <summary>
        /// Rotates bits Start..End inclusive by one place toward Start.
        /// </summary>
        public void RotateLeft(byte Rotations, int Start, int End)
        {
            //Remember the value of start
            bool temp = this[Start];
            //Shift each bit one place towards the Start.
            for (int i = Start; i < End; i++)
            {
                this[i] = this[i + 1];
            }
            //Put the initial Start value at the End.
            this[End] = temp;
        }
        public void RotateRight(byte Rotations, int Start, int End)
        {
            //Remember the value of end
            bool temp = this[End];
            //Shift each bit one place towards the End.
            for (int i = End; i > Start; i--)
            {
                this[i] = this[i - 1];
            }
            //Take initial End and pass it to start.
            this[Start] = temp;
        }
        /// <summary>
        /// Adds the key modulo 256 to each 8-bit window, from Start upward in steps of Skip.
        /// SubtractModulation undoes it by walking the same windows in reverse.
        /// </summary>
        public void AddModulation(byte Modulation,int Start,int End,int Number,int Skip)
        {
            for (int i = Start; i <= End; i = i + Skip)
            {
                byte Byte = GetByte(i, 8);
                byte Result = Convert.ToByte((Byte + Modulation) % 256);
                this.SetByte(Result, i, 8);
            }
        }
        public void SubtractModulation(byte Modulation, int Start, int End, int Number, int Skip)
        {
            for (int i = End; i >= Start; i = i - Skip)
            {
                byte Byte = GetByte(i, 8);
                // Adding 256 keeps the value non-negative before the modulo, e.g. 3 - 10 -> 249.
                byte Result = Convert.ToByte((256 + Byte - Modulation) % 256);
                this.SetByte(Result, i, 8);
            }
        }
        public void SwapBits(int bitA, int bitB)
        {
            bool t1 = this[bitA];
            this[bitA] = this[bitB];
            this[bitB] = t1;
        }
    }
}
