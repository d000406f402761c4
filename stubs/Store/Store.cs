// Stand-in for the app store's billing service: knows no prices and answers unpaid unless a test sets answerPaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Store {
    public static class StoreClient {
        public static bool answerPaid;

        static readonly List<string> bought = new List<string>();
        static readonly List<(int frame, Action answer)> pending = new List<(int, Action)>();

        static StoreClient() {
            Engine.ticked += Answer;
            Engine.resetting += Clear;
        }

        public static bool IsInitialized { get; private set; }

        // Starts at once and reports the products bought through this store as owned.
        public static void Initialize(Action<List<string>> onInitialized) {
            IsInitialized = true;
            onInitialized(new List<string>(bought));
        }

        public static string GetPrice(string productId) {
            return null;
        }

        // Answers on the next frame.
        public static void Buy(string productId, Action<bool> onResult) {
            Later(() => {
                if (answerPaid) {
                    bought.Add(productId);
                }
                onResult(answerPaid);
            });
        }

        // Answers on the next frame: unpaid -> onFailed; paid -> the products bought through this store.
        public static void Restore(Action<List<string>> onRestored, Action onFailed) {
            Later(() => {
                if (answerPaid) {
                    onRestored(new List<string>(bought));
                } else {
                    onFailed();
                }
            });
        }

        static void Later(Action answer) {
            pending.Add((Time.frameCount, answer));
        }

        static void Answer(float deltaTime) {
            List<(int frame, Action answer)> due = pending.FindAll(p => p.frame < Time.frameCount);
            pending.RemoveAll(p => p.frame < Time.frameCount);
            foreach (var p in due) {
                p.answer();
            }
        }

        static void Clear() {
            answerPaid = false;
            IsInitialized = false;
            bought.Clear();
            pending.Clear();
        }
    }
}
