// Stand-in for the phone's SMS receiver, the app's IBaseUrl. The bank's texts are the lines that
// the bank server replacement appends to its SMS outbox file; each one that arrives after the
// reader starts goes to the app on the main thread, as "InstCode" when it is an activation text
// and "PswdReset" when it holds a temporary password.
using System.IO;
using System.Text;
using System.Threading;
using EvbeRix.Services;
using Xamarin.Forms;

namespace Host
{
    public class SmsReader : IBaseUrl
    {
        readonly string outbox;
        long position;
        Timer timer;

        public SmsReader(string outbox)
        {
            this.outbox = outbox;
        }

        public void GetSMS()
        {
            Start();
        }

        public void Start()
        {
            lock (this)
            {
                if (timer != null || outbox == null)
                    return;
                position = File.Exists(outbox) ? new FileInfo(outbox).Length : 0;
                timer = new Timer(_ => Read(), null, 100, 100);
            }
        }

        public void Stop()
        {
            lock (this)
                timer?.Dispose();
        }

        void Read()
        {
            lock (this)
            {
                if (!File.Exists(outbox))
                    return;
                string text;
                using (var stream = new FileStream(outbox, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    stream.Position = position;
                    text = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
                }
                // A line still being written waits for its end.
                var end = text.LastIndexOf('\n') + 1;
                position += Encoding.UTF8.GetByteCount(text.Substring(0, end));
                foreach (var line in text.Substring(0, end).Split('\n'))
                    Deliver(line.TrimEnd('\r'));
            }
        }

        static void Deliver(string text)
        {
            var name = text.Contains("Inst") ? "InstCode" : text.Contains("assword:") ? "PswdReset" : null;
            if (name == null)
                return;
            Device.BeginInvokeOnMainThread(() =>
            {
                System.Console.WriteLine("sms: " + text);
                MessagingCenter.Send<string, string>("BMobile", name, text);
            });
        }
    }
}
