/*
 * Tests two view models that talk over the default Messenger. NumberPickerViewModel fills itself
 * from a NumberPickerMessage and answers with a NumberPickerApplyMessage when apply runs.
 * ConfigureMailViewModel can save only when From is set; saving writes the mail info XML and
 * broadcasts the same MailInfo.
 */
using System;
using DataAccess;
using GalaSoft.MvvmLight.Messaging;
using Models;
using TelreTor.Messages.MailMessages;
using TelreTor.Messages.NumberPicker;
using TelreTor.ViewModels;
using Xunit;

namespace TelreTor.Tests
{
    public class ViewModelTests : IDisposable
    {
        readonly ClientFolderFixture folder = new ClientFolderFixture();
        public void Dispose() { folder.Dispose(); }

        [Fact]
        public void NumberPickerTakesMessageAndApplies()
        {
            var picker = new NumberPickerViewModel();
            NumberPickerApplyMessage applied = null;
            Messenger.Default.Register<NumberPickerApplyMessage>(this, m => applied = m);
            try
            {
                // The arguments are parameter, units, min, max, large change, small change and
                // value, as the asserts below read them.
                Messenger.Default.Send(new NumberPickerMessage("Preset A", "seconds", 0, 300, 5, 1, 30));
                Assert.Equal(new[] { "Preset A", "seconds" }, new[] { picker.Parameter, picker.Units });
                Assert.Equal(new[] { 0, 300, 5, 1, 30 }, new[] { picker.Min, picker.Max, picker.LargeChange, picker.SmallChange, picker.Value });

                picker.Value = 45;
                // Apply sends the parameter name with the current value, not the value it
                // received.
                picker.cmdApply.Execute(null);
                Assert.Equal("Preset A", applied.Parameter);
                Assert.Equal(45, applied.Value);
            }
            finally
            {
                // The picker registered itself for NumberPickerMessage, so it is unregistered too;
                // otherwise it would keep receiving messages in later tests.
                Messenger.Default.Unregister(picker);
                Messenger.Default.Unregister(this);
            }
        }

        [Fact]
        public void ConfigureMailSaveNeedsFromThenStoresAndBroadcasts()
        {
            var mail = new ConfigureMailViewModel();
            mail.MailInfo.From = "";
            // Save stays disabled while From is empty.
            Assert.False(mail.cmdSave.CanExecute(null));

            MailInfoChangedMessage sent = null;
            Messenger.Default.Register<MailInfoChangedMessage>(this, m => sent = m);
            try
            {
                mail.MailInfo.From = "d@e.f";
                mail.MailInfo.To = "a@b.c";
                mail.cmdSave.Execute(null);

                // The message carries the view model's own MailInfo instance, not a copy.
                Assert.Same(mail.MailInfo, sent.MailInfo);
                // A new repository reads the saved file, which shows that the save reached disk.
                MailInfo read = new MailInfoRepository().OpenMailInfo_xml();
                Assert.Equal(new[] { "d@e.f", "a@b.c" }, new[] { read.From, read.To });
            }
            finally
            {
                Messenger.Default.Unregister(this);
            }
        }
    }
}
