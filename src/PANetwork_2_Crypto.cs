/*
 * Sets up the encrypted channel and then frames every outgoing packet. The client first asks for
 * the server's RSA public key. It then generates a fresh AES key and IV and sends them
 * RSA-encrypted. After that, Assemble encrypts every other packet with AES and Decrypt reverses it
 * for replies. The two wait flags make Decrypt pass the first reply after each handshake request
 * through unchanged. So DoRequestRsaPublicKey, its ack, DoRequestSynAes and its ack must run in
 * that order before normal traffic.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlTypes;
using ProtoBuf;
using System.IO;

using System.Runtime;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

public class PANetwork_2_Crypto : PANetworkSub {
	public delegate void OnRsaPublicKeyDelegate();
	public delegate void OnSynAesDelegate();

	protected arca.ARCACLIENT_RSA_PUBLIC_KEY_REQ_PACKET m_SendPacket_ARCACLIENT_RSA_PUBLIC_KEY_REQ_PACKET = null;
	protected arca.ARCACLIENT_RSA_PUBLIC_KEY_ACK_PACKET m_RecvPacket_ARCACLIENT_RSA_PUBLIC_KEY_ACK_PACKET = null;
	protected arca.ARCACLIENT_SYN_AES_REQ_PACKET m_SendPacket_ARCACLIENT_SYN_AES_REQ_PACKET = null;
	protected arca.ARCACLIENT_SYN_AES_ACK_PACKET m_RecvPacket_ARCACLIENT_SYN_AES_ACK_PACKET = null;

	protected OnRsaPublicKeyDelegate m_OnRsaPublicKeyDelegate = null;
	protected OnSynAesDelegate m_OnSynAesDelegate = null;

	protected bool m_bWaitRsaPublicKey = false;
	protected bool m_bWaitSynAes = false;

	/// <summary>
	/// Created by DoRequestSynAes. The encryptor and decryptor below come from it and share its key
	/// and IV, so all three stay null until that call.
	/// </summary>
	protected RijndaelManaged m_Rijndael = null;
	protected ICryptoTransform m_AesEncrpytor = null;
	protected ICryptoTransform m_AesDecrpytor = null;


	public PANetwork_2_Crypto() {
		m_OnRsaPublicKeyDelegate = null;
		m_OnSynAesDelegate = null;

		m_bWaitRsaPublicKey = false;
		m_bWaitSynAes = false;
	}

	override public void ProcessPackets(LMPacket packet) {
		switch( (PAProtocols) packet.Command ) {
			case PAProtocols.ARCACLIENT_RSA_PUBLIC_KEY_ACK: {
				RecvRsaPublicKeyAck( packet );
			}
		    break;

			case PAProtocols.ARCACLIENT_SYN_AES_ACK: {
				RecvSynAesAck( packet );
			}
			break;
		}
	}

	override public void Disconnected() {}

	public void DoRequestRsaPublicKey(OnRsaPublicKeyDelegate onRsaPublicKeyDelegate) {
		Debug.Log("DoRequestRsaPublicKey");

		m_OnRsaPublicKeyDelegate = onRsaPublicKeyDelegate;

		m_SendPacket_ARCACLIENT_RSA_PUBLIC_KEY_REQ_PACKET = new arca.ARCACLIENT_RSA_PUBLIC_KEY_REQ_PACKET();
		m_SendPacket_ARCACLIENT_RSA_PUBLIC_KEY_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();

		LMNetworkManager.instance.SendPacket(LMPacket.Factory( (int) PAProtocols.ARCACLIENT_RSA_PUBLIC_KEY_REQ, m_SendPacket_ARCACLIENT_RSA_PUBLIC_KEY_REQ_PACKET));
		// Set after sending. Decrypt clears it and returns the next incoming buffer without
		// decrypting it, since no AES key exists yet when the key ack arrives.
		m_bWaitRsaPublicKey = true;
	}

	protected void RecvRsaPublicKeyAck(LMPacket ackPacket) {
		Debug.Log("DoRequestRsaPublicKey - RecvRsaPublicKeyAck");
		// Kept because Assemble reads rsa_modules and rsa_exponent from it when it builds the AES
		// sync request. The callback itself receives no data.
		m_RecvPacket_ARCACLIENT_RSA_PUBLIC_KEY_ACK_PACKET = ackPacket.Data as arca.ARCACLIENT_RSA_PUBLIC_KEY_ACK_PACKET;

		if( m_OnRsaPublicKeyDelegate != null )
			m_OnRsaPublicKeyDelegate();
	}	

	public void DoRequestSynAes(OnSynAesDelegate onSynAesDelegate) {
		Debug.Log("DoRequestSynAes");
		m_OnSynAesDelegate = onSynAesDelegate;

		// A new key and IV are generated on every call and replace the previous encryptor and
		// decryptor, so a repeated call changes the keys used for all later packets.
		m_Rijndael = new RijndaelManaged();
		// A 128-bit block gives a 16-byte IV and a 256-bit key gives a 32-byte key. With padding
		// off, Assemble rounds buffers up to a multiple of 16 itself.
		m_Rijndael.BlockSize = 128;
		m_Rijndael.KeySize = 256;
        m_Rijndael.Padding = PaddingMode.None;
		m_Rijndael.GenerateKey();
		m_Rijndael.GenerateIV();

		m_AesEncrpytor = m_Rijndael.CreateEncryptor();
		m_AesDecrpytor = m_Rijndael.CreateDecryptor();

		Debug.Log("rijndael.Key.Length = " + m_Rijndael.Key.Length);
		Debug.Log("rijndael.IV.Length = " + m_Rijndael.IV.Length);

		m_SendPacket_ARCACLIENT_SYN_AES_REQ_PACKET = new arca.ARCACLIENT_SYN_AES_REQ_PACKET();
		m_SendPacket_ARCACLIENT_SYN_AES_REQ_PACKET.transaction_id = PANetwork.Instance.MakeClientTransactionID();
		
		// The raw key and IV travel in the request body. Assemble encrypts this whole packet with
		// the server's RSA key instead of AES.
		m_SendPacket_ARCACLIENT_SYN_AES_REQ_PACKET.aes_key = m_Rijndael.Key;
		m_SendPacket_ARCACLIENT_SYN_AES_REQ_PACKET.iv = m_Rijndael.IV;

		LMNetworkManager.instance.SendPacket(LMPacket.Factory( (int) PAProtocols.ARCACLIENT_SYN_AES_REQ, m_SendPacket_ARCACLIENT_SYN_AES_REQ_PACKET));
		m_bWaitSynAes = true;
	}	

	protected void RecvSynAesAck(LMPacket ackPacket) {
		m_RecvPacket_ARCACLIENT_SYN_AES_ACK_PACKET = ackPacket.Data as arca.ARCACLIENT_SYN_AES_ACK_PACKET;

		Debug.Log("DoRequestSynAes - RecvSynAesAck : " + m_RecvPacket_ARCACLIENT_SYN_AES_ACK_PACKET.result);

		// On any non-OK result the error is reported by its enum name and the sync callback is not
		// called.
		if(m_RecvPacket_ARCACLIENT_SYN_AES_ACK_PACKET.result != arca.ARCACLIENT_SYN_AES_ACK_PACKET.eResultCode.OK) {
			PANetwork.Instance.NetworkError(m_RecvPacket_ARCACLIENT_SYN_AES_ACK_PACKET.result.ToString());
	        return;
		}

		if( m_OnSynAesDelegate != null )
			m_OnSynAesDelegate();
	}	

	public void Assemble( Stream _stream, LMPacket _pack ) {
		Debug.Log("PANetwork_2_Crypto.Assemble");

		var ser = new PASerializer();

		// The key request goes out unencrypted: a 4-byte command from BitConverter, in machine
		// byte order, followed by the serialized body.
		if ( _pack.Command == (int) PAProtocols.ARCACLIENT_RSA_PUBLIC_KEY_REQ ) {
			byte[] bufcommand = BitConverter.GetBytes(  _pack.Command );
			_stream.Write( bufcommand, 0, bufcommand.Length );

			ser.Serialize( _stream, _pack.Data );
		}
		else 
		{
			MemoryStream memoryStream = new MemoryStream();

			if ( _pack.Command == (int) PAProtocols.ARCACLIENT_SYN_AES_REQ ) {
				Debug.Log("m_RecvPacket_ARCACLIENT_RSA_PUBLIC_KEY_ACK_PACKET.rsa_modules.length = " + m_RecvPacket_ARCACLIENT_RSA_PUBLIC_KEY_ACK_PACKET.rsa_modules.Length);
				Debug.Log("m_RecvPacket_ARCACLIENT_RSA_PUBLIC_KEY_ACK_PACKET.rsa_exponent.length = " + m_RecvPacket_ARCACLIENT_RSA_PUBLIC_KEY_ACK_PACKET.rsa_exponent.Length);

				byte[] bufcommand = BitConverter.GetBytes(  _pack.Command );
				memoryStream.Write( bufcommand, 0, bufcommand.Length );

				ser.Serialize( memoryStream, _pack.Data );

				// Encrypts the command plus body with the RSA public key taken from the earlier
				// ack, using OAEP padding (the true argument). The plaintext must fit within the
				// key's OAEP limit, or Encrypt throws.
				System.Security.Cryptography.RSACryptoServiceProvider csp = new System.Security.Cryptography.RSACryptoServiceProvider();
                System.Security.Cryptography.RSAParameters parameters = new System.Security.Cryptography.RSAParameters();
                parameters.Modulus = m_RecvPacket_ARCACLIENT_RSA_PUBLIC_KEY_ACK_PACKET.rsa_modules;
				parameters.Exponent = m_RecvPacket_ARCACLIENT_RSA_PUBLIC_KEY_ACK_PACKET.rsa_exponent;
                csp.ImportParameters(parameters);

				byte[] EncryptData = csp.Encrypt( memoryStream.ToArray(), true);
				_stream.Write( EncryptData, 0, EncryptData.Length);

				memoryStream.Close();
				return;
			}

			// Every other packet leaves two bytes at the start for a size field, then writes the
			// command and body from offset 2. MemoryStream fills the skipped bytes with zeros.
			memoryStream.Position = 2;

			byte[] bufcommand2 = BitConverter.GetBytes(  _pack.Command );
			memoryStream.Write( bufcommand2, 0, bufcommand2.Length );
			ser.Serialize( memoryStream, _pack.Data );

			// The size counts the 2-byte field itself, the command and the body, e.g. 2 + 4 + 31 =
			// 37. The cast to ushort wraps past 65535.
			ushort org_size = (ushort) memoryStream.Position;
			memoryStream.Position = 0;
			byte[] bufSize = BitConverter.GetBytes( org_size);
			memoryStream.Write( bufSize, 0, bufSize.Length );

			// Rounds up to the AES block size: 37 gives N = 5 and send_size 48, while 48 stays 48.
			// The extra bytes are the zeros of the freshly allocated array.
			int N = org_size % 16;
			int send_size = org_size + ((N == 0) ? 0 : 16 - N);
			
			byte[] orgBuf = memoryStream.ToArray();
			byte[] CBC2Buf = new byte[ send_size ];
			
			orgBuf.CopyTo (CBC2Buf, 0);
			
			// The size field is encrypted along with the rest, using the encryptor set by
			// DoRequestSynAes. No padding mode is applied because the length is already a whole
			// number of blocks.
			var _res = m_AesEncrpytor.TransformFinalBlock(CBC2Buf, 0, send_size);
			_stream.Write( _res, 0, _res.Length );
			
			memoryStream.Close();
		}
	}

	public byte[] Decrypt(byte[] _buffer, int nOrgSize) {
		Debug.Log("PANetwork_2_Crypto.Decrypt");

		// Each wait flag lets exactly one buffer through unchanged, and the RSA flag is checked
		// first.
		if( m_bWaitRsaPublicKey ) {
			m_bWaitRsaPublicKey = false;
			return _buffer;
		}
		else if( m_bWaitSynAes ) {
			m_bWaitSynAes = false;
			return _buffer;
		}

		Debug.Log("decrypt1..   nOrgSize = " + nOrgSize);
		
		// Skips the first two bytes and decrypts the remaining nOrgSize - 2; e.g. nOrgSize 50
		// decrypts 48 bytes starting at offset 2. With padding off, that count must be a multiple
		// of 16 or TransformFinalBlock throws, and nothing is stripped from the output.
		var decArray = m_AesDecrpytor.TransformFinalBlock(_buffer, 2, nOrgSize - 2);
		
		return decArray;
	}
}
