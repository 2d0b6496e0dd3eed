/*
 * Publishes UI requests as MVVM Light NotificationMessages through the shared Messenger.Default.
 * Each request uses a fixed notification string: "ErrorEncountered", "RequestMessageBox",
 * "CloseWindow" or "OldDevice". LaunchRequest instead uses a caller-supplied string. Receivers
 * only get a message if they registered for the matching content type, so changing a payload type
 * or string breaks that link.
 */
using GalaSoft.MvvmLight.Messaging;
using InverterConfig.EventArguments;
using System;
using System.Windows;

namespace InverterConfig.Helpers
{
    public class MessageRequestService
    {
        public void LaunchRequest(string request)
        {
            // The explicit null is bound straight to the params array, so the message content is a
            // null array rather than an empty one.
            LaunchRequest(request, null);
        }

        public void LaunchRequest(string request, params object[] args)
        {
            Messenger.Default.Send(new NotificationMessage<object[]>(args, request));
        }

        public void ShowErrorMessage(MessageBoxParameters messageBoxParameters)
        {
            Messenger.Default.Send(new NotificationMessage<MessageBoxParameters>(messageBoxParameters, "ErrorEncountered"));
        }

        public void RequestMessageBox(RequestMessageBoxEventArgs args, object sender)
        {
            // This variant records the sender in the message; RequestUntypedMessageBox sends the
            // same notification without one.
            Messenger.Default.Send(new NotificationMessage<RequestMessageBoxEventArgs>(sender, args, "RequestMessageBox"));
        }

        public void RequestUntypedMessageBox(RequestMessageBoxEventArgs args)
        {
            Messenger.Default.Send(new NotificationMessage<RequestMessageBoxEventArgs>(args, "RequestMessageBox"));
        }

        public void RequestCloseWindow(object sender)
        {
            // Only the sender identifies which window to close; the content array is null.
            Messenger.Default.Send(new NotificationMessage<object[]>(sender, null, "CloseWindow"));
        }

        public void RequestCompatibilityMessageBox()
        {
            // Sends the "OldDevice" notification with null content and no sender.
            Messenger.Default.Send(new NotificationMessage<Object[]>(null, "OldDevice"));
        }
    }
}
