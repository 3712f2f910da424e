/*
 * Builds and sends one multipart/form-data HTTP POST carrying name/value form fields and a single
 * file, then returns the Status text of the server's XML reply. Callers set the URL, form
 * arguments, file and optional credentials through the setters, whose native-string overloads
 * convert and defer to the string ones, and then call Post. Post writes a precomputed header,
 * streams the file in chunks and ends with the closing boundary, so Content-Length is known before
 * sending. The object owns a native copy of the file spec, freed when replaced or on Dispose,
 * after which its fields are null and it cannot be reused.
 */
using TelveLix;
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace Kepler
{
	public class MultipartPostRequest : IDisposable
	{
		private string m_stBoundary;

		private string m_stURL;

		private string m_stMIMEType;

		private string m_stUser;

		private string m_stPassword;

		private ArrayList m_arrFormArgs;

		private unsafe LTFileSpec* m_fsSource;

		public unsafe MultipartPostRequest()
		{
			// The boundary is a fixed prefix plus the current tick count in hex, so each instance
			// gets its own part delimiter.
			this.m_stBoundary = string.Format("#$%^{0}", new DateTime(DateTime.Now.Ticks).Ticks.ToString("x"));
			this.m_arrFormArgs = new ArrayList();
			// Empty strings rather than null let Post test m_stUser.Length directly.
			string text = "";
			this.m_stURL = text;
			this.m_stMIMEType = text;
			this.m_stUser = text;
			this.m_stPassword = text;
			this.m_fsSource = null;
		}

		private unsafe void Cleanup()
		{
			this.m_stBoundary = null;
			this.m_stURL = null;
			this.m_stUser = null;
			this.m_stPassword = null;
			this.m_arrFormArgs.Clear();
			this.m_arrFormArgs = null;
			LTFileSpec* fsSource = this.m_fsSource;
			if (fsSource != null)
			{
				// The spec is destroyed before its block is freed, undoing the allocate-and-copy
				// done in AddPostData.
				Module1.DestroyLTFileSpec(fsSource);
				Module1.@delete((void*)fsSource);
			}
			this.m_fsSource = null;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool SetURL(string stURL)
		{
			bool result;
			// A null or empty URL is rejected and the previous URL is kept.
			if (stURL != null && stURL.Length > 0)
			{
				this.m_stURL = string.Copy(stURL);
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool SetURL(sbyte* szURL)
		{
			bool result;
			if (szURL != null)
			{
				// The C string is converted and passed on, so an empty one is also rejected there.
				result = this.SetURL(new string(szURL));
			}
			else
			{
				result = false;
			}
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool AddPostArgs(string stName, string stValue)
		{
			bool result;
			// Both parts must be non-empty; repeated names are kept and sent in insertion order.
			if (stName != null && stName.Length > 0 && stValue != null && stValue.Length > 0)
			{
				FormDataObject formDataObject = new FormDataObject();
				formDataObject.stName = string.Copy(stName);
				formDataObject.stValue = string.Copy(stValue);
				this.m_arrFormArgs.Add(formDataObject);
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool AddPostArgs(sbyte* szName, sbyte* szValue)
		{
			bool result;
			if (szName != null && szValue != null)
			{
				result = this.AddPostArgs(new string(szName), new string(szValue));
			}
			else
			{
				result = false;
			}
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool AddPostData(LTFileSpec* fsSource, sbyte* szMIMEType)
		{
			// Only one file is held, so a later call replaces the earlier copy.
			LTFileSpec* ptr = this.m_fsSource;
			if (ptr != null)
			{
				Module1.DestroyLTFileSpec(ptr);
				Module1.@delete((void*)ptr);
			}
			// The flag is set only after the copy returns, so the finally block frees the 24-byte
			// block only when CopyLTFileSpec throws.
			LTFileSpec* ptr2 = (LTFileSpec*)Module1.@new(24uL);
			bool flag = false;
			LTFileSpec* @object;
			try
			{
				if (ptr2 != null)
				{
					@object = Module1.CopyLTFileSpec(ptr2, fsSource);
					flag = true;
				}
				else
				{
					@object = null;
					flag = true;
				}
			}
			finally
			{
				if (!flag)
				{
					Module1.@delete((void*)ptr2);
				}
			}
			this.m_fsSource = @object;
			// A null or empty MIME type leaves the previous one in place; the method returns true
			// whenever it completes.
			if (szMIMEType != null && *(byte*)szMIMEType != 0)
			{
				this.m_stMIMEType = string.Copy(new string(szMIMEType));
			}
			return true;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool SetCredentials(string stUser, string stPassword)
		{
			bool result;
			// If either is empty nothing changes, and while the user stays empty Post sends no
			// Authorization header.
			if (stUser != null && stUser.Length > 0 && stPassword != null && stPassword.Length > 0)
			{
				this.m_stUser = string.Copy(stUser);
				this.m_stPassword = string.Copy(stPassword);
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool SetCredentials(sbyte* szUser, sbyte* szPassword)
		{
			bool result;
			if (szUser != null && szPassword != null)
			{
				result = this.SetCredentials(new string(szUser), new string(szPassword));
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Sends the form arguments and the source file as one multipart/form-data POST to the URL
		/// and returns the Status of the server's XML reply, an error reply's too. progress gets the
		/// percentage of the file sent; when isInterrupted answers true the upload stops and null is
		/// returned.
		/// </summary>
		public unsafe string Post(ManagedPublishProgress progress, Func<bool> isInterrupted)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(this.m_stURL);
			request.Method = "POST";
			request.ContentType = "multipart/form-data; boundary=" + this.m_stBoundary;
			// With buffering off the body goes straight out, which requires ContentLength to be
			// set before GetRequestStream.
			request.AllowWriteStreamBuffering = false;
			if (this.m_stUser.Length > 0)
			{
				request.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(this.m_stUser + ":" + this.m_stPassword));
			}
			// AddPostData must have been called first, otherwise the path is empty and opening it
			// throws.
			string stFile = (this.m_fsSource != null) ? this.m_fsSource->getPath() : "";
			StringBuilder head = new StringBuilder();
			foreach (FormDataObject formDataObject in this.m_arrFormArgs)
			{
				head.AppendFormat("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}\r\n", this.m_stBoundary, formDataObject.stName, formDataObject.stValue);
			}
			// The file part comes last, under the field name "file", with only the file name and
			// no directory.
			head.AppendFormat("--{0}\r\nContent-Disposition: form-data; name=\"file\"; filename=\"{1}\"\r\nContent-Type: {2}\r\n\r\n", this.m_stBoundary, Path.GetFileName(stFile), this.m_stMIMEType);
			byte[] headBytes = Encoding.UTF8.GetBytes(head.ToString());
			byte[] tailBytes = Encoding.UTF8.GetBytes(string.Format("\r\n--{0}--\r\n", this.m_stBoundary));
			try
			{
				using (FileStream file = File.OpenRead(stFile))
				{
					// For example a 300-byte head, a 1,000,000-byte file and a 40-byte tail give
					// 1,000,340, which must equal the bytes written.
					request.ContentLength = headBytes.Length + file.Length + tailBytes.Length;
					using (Stream body = request.GetRequestStream())
					{
						body.Write(headBytes, 0, headBytes.Length);
						byte[] buffer = new byte[65536];
						long sent = 0;
						int n;
						while ((n = file.Read(buffer, 0, buffer.Length)) > 0)
						{
							// Interruption is checked before each 64 KiB chunk is written, so an
							// abort never leaves a partly written chunk.
							if (isInterrupted != null && isInterrupted())
							{
								request.Abort();
								return null;
							}
							body.Write(buffer, 0, n);
							sent += n;
							if (progress != null)
							{
								// For a 200,000-byte file the first chunk reports 32.768 and the
								// fourth reports 100; an empty file never enters the loop.
								progress((float)(sent * 100.0 / file.Length));
							}
						}
						body.Write(tailBytes, 0, tailBytes.Length);
					}
				}
				return this.ParseResponse(request.GetResponse());
			}
			catch (WebException ex) when (ex.Response != null)
			{
				// Error status codes raise a WebException carrying the reply, which is parsed the
				// same way so the server's Status still reaches the caller.
				return this.ParseResponse(ex.Response);
			}
		}

		private string ParseResponse(WebResponse response)
		{
			string text = "";
			string result;
			if (response == null)
			{
				result = text;
			}
			else
			{
				Stream responseStream = response.GetResponseStream();
				XmlDocument xmlDocument = new XmlDocument();
				// With no resolver, loading never fetches external DTDs or entities.
				xmlDocument.XmlResolver = null;
				string text2;
				try
				{
					xmlDocument.Load(responseStream);
				}
				catch (Exception ex)
				{
					// On a parse failure the rest of the stream is drained and closed, and a
					// message beginning "Error parsing response:" is returned instead of a Status.
					StreamReader streamReader = new StreamReader(responseStream);
					streamReader.ReadToEnd();
					responseStream.Close();
					streamReader.Close();
					response.Close();
					text2 = "Error parsing response:\n" + ex.Message;
					result = text2;
					return result;
				}
				XPathNavigator xPathNavigator = xmlDocument.CreateNavigator();
				// This finds the first element named Status, in no namespace, anywhere in document
				// order; without one the result stays empty.
				if (xPathNavigator.MoveToFollowing("Status", ""))
				{
					text = (xPathNavigator.ValueAs(text.GetType()) as string);
				}
				responseStream.Close();
				response.Close();
				result = text;
			}
			return result;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.Cleanup();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
