// Stand-in for the outside library Services.Mail.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Services.Mail
{
    /// <summary>
    /// A mail with recipients and attachments, shown in the mail client's compose window through
    /// Simple MAPI (MAPISendMail with MAPI_DIALOG), so the user sends it.
    /// </summary>
    public class MapiMail
    {
        private const int MapiLogonUi = 0x1;
        private const int MapiDialog = 0x8;
        private const int MapiTo = 1;
        private const int MapiUserAbort = 1;

        private readonly List<string> attachments = new List<string>();
        private readonly List<string> recipients = new List<string>();

        /// <summary>
        /// Attaches the file.
        /// </summary>
        public void AddAttachment(string path)
        {
            attachments.Add(path);
        }

        /// <summary>
        /// Adds a "To" recipient.
        /// </summary>
        public void AddRecipientTo(string address)
        {
            recipients.Add(address);
        }

        /// <summary>
        /// Opens the mail client's compose window with the mail; throws MailApiException when the
        /// client fails (not when the user cancels).
        /// </summary>
        public void SendMailPopup(string subject, string body)
        {
            var message = new MapiMessage { Subject = subject, NoteText = body };
            var blocks = new List<IntPtr>();
            try
            {
                message.Recips = Block(blocks, recipients.ConvertAll(r => new MapiRecipDesc { RecipClass = MapiTo, Name = r, Address = "SMTP:" + r }));
                message.RecipCount = recipients.Count;
                message.Files = Block(blocks, attachments.ConvertAll(f => new MapiFileDesc { Position = -1, PathName = f, FileName = Path.GetFileName(f) }));
                message.FileCount = attachments.Count;
                int error = MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MapiLogonUi | MapiDialog, 0);
                if (error > MapiUserAbort)
                {
                    throw new MailApiException("MAPISendMail failed with error " + error);
                }
            }
            finally
            {
                blocks.ForEach(Marshal.FreeHGlobal);
            }
        }

        private static IntPtr Block<T>(List<IntPtr> blocks, List<T> items)
        {
            if (items.Count == 0)
            {
                return IntPtr.Zero;
            }

            int size = Marshal.SizeOf(typeof(T));
            IntPtr block = Marshal.AllocHGlobal(size * items.Count);
            blocks.Add(block);
            for (int i = 0; i < items.Count; i++)
            {
                Marshal.StructureToPtr(items[i], IntPtr.Add(block, i * size), false);
            }

            return block;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int Reserved;
            public string Subject;
            public string NoteText;
            public string MessageType;
            public string DateReceived;
            public string ConversationId;
            public int Flags;
            public IntPtr Originator;
            public int RecipCount;
            public IntPtr Recips;
            public int FileCount;
            public IntPtr Files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiRecipDesc
        {
            public int Reserved;
            public int RecipClass;
            public string Name;
            public string Address;
            public int EidSize;
            public IntPtr EntryId;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiFileDesc
        {
            public int Reserved;
            public int Flags;
            public int Position;
            public string PathName;
            public string FileName;
            public IntPtr FileType;
        }
    }
}
