/*
 * Runs a timed multiple-choice quiz driven by scenario script commands registered in bind.
 * Questions come from either repeated addQuestion calls followed by setting, or from
 * apiCallStart's server response. Both paths build info_ (life, progress, per-question answers)
 * and fill questions_ through setupQuizParam, and one of them must run before play. Each play
 * coroutine shows the question at info_.progress and waits for a button click, timeout or exit,
 * then records the outcome. Update decrements timeCountDown_ and button listeners write
 * selectIdx_, and play polls both fields every frame. The script reads the outcome back through
 * param.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using UI;
using UnityEngine;
using UniRx;

namespace Scenario.MiniGame.Quiz
{
	public sealed class Body : Scenario.MiniGame.Base
	{
		[SerializeField] Animator anim_;
		[SerializeField] Animator timerAnim_;
		[SerializeField] CanvasGroup cg_;

		[SerializeField] UITextEx genreText_;
		[SerializeField] UI.NumericText.Root questionNum_;
		[SerializeField] UI.NumericText.Root rewardTotalNum_;
		[SerializeField] UI.NumericText.Root rewardGetNum_;
		[SerializeField] UITextEx questionsText_;

		[SerializeField] QuizButton[] selectBtnList_;
		[SerializeField] CanvasGroup selectBtnCg_;
		[SerializeField] Gauge timer_;
		[SerializeField] Life life_;
		[SerializeField] Score score_;

		[SerializeField] UITextEx telopText_;
		[SerializeField] UIButtonEx exitBtn_;

		const string BINDER_PREFIX = "quiz_";

		/// <summary>
		/// Assigning a new subscription here disposes the previous one, so the start and end
		/// requests never overlap, and release cancels whichever is pending.
		/// </summary>
		SerialDisposable apiDisp_ = new SerialDisposable();

		List<string> quizQuestionIds_;

		QuizParam quizParam_;
		Info info_;
		Question[] questions_;
		Result result_;

		/// <summary>
		/// -1 means nothing chosen yet; button listeners write the clicked index and play polls it.
		/// </summary>
		int selectIdx_ = -1;
		/// <summary>
		/// Seconds left on the current question, counted down by Update only while
		/// playTimeCountDown_ is true.
		/// </summary>
		float timeCountDown_ = 0f;
		bool playTimeCountDown_ = false;
		bool toExit_ = false;

		const string SOUND_TIMELIMIT_ALERT = "sound_timelimit_aleat";
		/// <summary>
		/// Hashes are cached in statics and computed only while still zero, so every instance
		/// shares one lookup.
		/// </summary>
		static uint soundTimeLimitAlert_g = 0;

		static int timeCountDown_g = 0;

		Dictionary<uint, string> soundMap_ = new Dictionary<uint, string>();

		/// <summary>
		/// Wires the exit and answer buttons, registers the alert-sound key and puts the gauges and
		/// score in an empty state with the main canvas group locked.
		/// </summary>
		public override void setup(ScenarioPlayer player)
		{
			base.setup(player);
			quizParam_ = player.OptionParam as QuizParam;
			exitBtn_?.onClick.AddListener(() => toExit_ = true);

			if(soundTimeLimitAlert_g == 0)
			{
				soundTimeLimitAlert_g = PMath.CRC32.compute(SOUND_TIMELIMIT_ALERT);
			}
			// Pre-seeding the key with null lets play index soundMap_ without a missing-key
			// exception; playSE ignores null, so the alert stays silent until setSoundMap assigns
			// an id.
			soundMap_[soundTimeLimitAlert_g] = null;

			if(timeCountDown_g == 0)
			{
				timeCountDown_g = Animator.StringToHash("TimeUp");
			}

			//---

			for(int i = 0; i < selectBtnList_.Length; ++i)
			{
				// Copies the loop variable so each listener captures its own button index instead
				// of the final value of i.
				int idx = i;
				selectBtnList_[i].onClick.AddListener(() => onSelect(idx));
			}

			score_.resetup(0, true);
			timer_.setRatio(1.0f);
			life_.setup(0);
			result_.setup(false, -1, false, 0.0f);

			cg_.interactable = false;
			cg_.blocksRaycasts = false;
		}

		public override void delete()
		{
			release();
			base.delete();
		}

		public override void setupMsg()
		{
			if(null != telopText_)
			{
				telopText_.text = getMsg("telop");
			}
		}

		protected override string BindName { get { return  "MiniGame_Quiz"; } }

		/// <summary>
		/// Advances the countdown that play reads; once it reaches zero it is pinned at 0 and
		/// stopped, which play sees as a timeout. An exit request freezes it.
		/// </summary>
		void Update()
		{
			if(toExit_)
			{
				return;
			}

			//---

			if(playTimeCountDown_)
			{
				timeCountDown_ -= Time.deltaTime;

				if(timeCountDown_ <= 0.0f)
				{
					timeCountDown_ = 0.0f;
					playTimeCountDown_ = false;
				}
			}
		}

		void OnDestroy()
		{
			release();
		}

		void release()
		{
			apiDisp_.Disposable = null;
		}

		void onSelect(int idx)
		{
			selectIdx_ = idx;
		}

		void setBtnEnabled(bool enabled)
		{
			foreach(var it in selectBtnList_)
			{
				it.interactable = enabled;
			}

			selectBtnCg_.interactable = enabled;
			selectBtnCg_.blocksRaycasts = enabled;
		}

		void setBtnResult(int selectIdx, int correctIdx)
		{
			for(int i = 0; i < selectBtnList_.Length; ++i)
			{
				selectBtnList_[i].setAnim(i, selectIdx, correctIdx);
			}
		}

		/// <summary>
		/// A negative btnLength means all buttons; otherwise only the first btnLength are shown,
		/// e.g. 4 buttons with length 3 hides the last one.
		/// </summary>
		void setBtnShow(bool enabled, int btnLength = -1)
		{
			if(btnLength < 0)
			{
				btnLength = selectBtnList_.Length;
			}

			for(int i = 0; i < selectBtnList_.Length; ++i)
			{
				selectBtnList_[i].setShow(enabled && i < btnLength);
			}
		}

		int playSE(string id)
		{
			if(id == null)
			{
				return 0;
			}

			return Sound.Player.playSE(id);
		}

		/// <summary>
		/// Registers every script command under the "quiz_" prefix; the SAE bindings take
		/// coroutines, which the script can wait on.
		/// </summary>
		protected override void bind(ref FunctionUtil.FunctionBinder binder)
		{
			base.bind(ref binder);

			//---
			binder.bindSA(BINDER_PREFIX + "addQuestion", addQuestion);

			binder.bindSA(BINDER_PREFIX + "setting" , setting);

			binder.bindSAE(BINDER_PREFIX + "apiCallStart", apiCallStart);
			binder.bindSAE(BINDER_PREFIX + "apiCallEnd", apiCallEnd);

			//---

			binder.bindSA(BINDER_PREFIX + "setInteractable", setInteractable);

			binder.bind(BINDER_PREFIX + "updateUI", updateUI);

			binder.bind(BINDER_PREFIX + "reset", reset);

			binder.bindSA(BINDER_PREFIX + "setSoundMap", setSoundMap);

			binder.bindSAE(BINDER_PREFIX + "play", play);

			binder.bindSA(BINDER_PREFIX + "playEffect", new FunctionUtil.FunctionBinder.Proxy01.FType(playEffect));

			//---

			binder.bindSA(BINDER_PREFIX + "playEffect", new FunctionUtil.FunctionBinder.Proxy03.FType(playEffect));

			binder.bindSA1r(BINDER_PREFIX + "param", param);
		}

		/// <summary>
		/// Builds one Question per id using the recipe's message sheet. It needs info_ and
		/// questions_ already sized by the caller, and it resets the life display to full.
		/// </summary>
		void setupQuizParam(List<string> quizQuestionIds)
		{
			if(quizParam_ == null)
			{
				Diagnostics.Error.stop("QuizParam is null");
			}

			//---

			Quest_Quiz_RecipeTableAccessor recipeTable = Quest_Quiz_RecipeTableAccessor.Instance;
			Quest_Quiz_QuestionTableAccessor qeustionTable = Quest_Quiz_QuestionTableAccessor.Instance;

			life_.setup(info_.lifeMax);
			life_.update(info_.lifeMax);

			var msgParam = new MessageTableAccessor.MessageTable(recipeTable.getMsgSheetId(quizParam_.quizRecipeId));

			for(int i = 0; i < questions_.Length; ++i)
			{
				uint qid = StrId.cnv(quizQuestionIds[i]);
				string q = msgParam.getMessage(qeustionTable.getSentence(qid));
				genreText_.text = msgParam.getMessage("QUIZ_MSG_GENRE");

				string s = null;
				string[] fs = null;

				int correctIdx = 0;
				int answerNum = 1;
				// Wrong answers are capped at the recipe's answer count minus one; e.g. 4 answers
				// with 5 failures keeps 3 failures, so answerNum is 4.
				int answerMax = (recipeTable.getAnswerNumber(quizParam_.quizRecipeId)-1);

				// Shuffle mode picks a random success, shuffles the failures and places the
				// correct answer at a random slot in [0, answerNum).
				if(recipeTable.getAnswerShuffle(quizParam_.quizRecipeId))
				{
					var okmsg = qeustionTable.getSuccesses(qid);
					s = okmsg.OrderBy(a => Guid.NewGuid()).FirstOrDefault();
					var ngmsg = qeustionTable.getFailures(qid);
					fs = ngmsg.OrderBy(a => Guid.NewGuid()).ToArray();

					fs = fs.Take(Mathf.Min(fs.Length, answerMax)).ToArray();
					answerNum = fs.Length + 1;

					correctIdx = UnityEngine.Random.Range(0, answerNum);
				}
				else
				{
					// Fixed mode places the correct answer by numeric id: with failures 30 and 10
					// and success 20, the sorted ids are [10, 20, 30], so correctIdx is 1.
					s = qeustionTable.getSuccesses(qid).FirstOrDefault();
					fs = qeustionTable.getFailures(qid).ToArray();
					fs = fs.Take(Mathf.Min(fs.Length, answerMax)).ToArray();
					answerNum = fs.Length + 1;
	
					var idx = StrId.cnv(s);
					var list = fs.Select(StrId.cnv).ToList();
					list.Add(idx);
					list = list.OrderBy(a => a).ToList();
					correctIdx = list.IndexOf(idx);
				}

				if(s == null)
				{
					Diagnostics.Error.stop("successe is null");
				}

				//---

				var ary = new string[answerNum];
				// n walks fs in its own order, filling every slot except correctIdx.
				for(int j = 0, n = 0; j < answerNum; ++j)
				{
					if(j == correctIdx)
					{
						ary[j] = msgParam.getMessage(s);
					}
					else
					{
						ary[j] = msgParam.getMessage(fs[n]);
						n += 1;
					}
				}


				// The time limit is truncated to whole seconds before being stored.
				long time = (int)recipeTable.getTimelimitSeconds(quizParam_.quizRecipeId);
				questions_[i] = new Question(q, ary, correctIdx, time);
			}

			//---

			if(msgParam != null)
			{
				msgParam.Dispose();	msgParam = null;
			}
		}

		//---

		void addQuestion(ScrArg argId)
		{
			if(quizQuestionIds_ == null)
			{
				quizQuestionIds_ = new List<string>();
			}

			quizQuestionIds_.Add(argId.Str);
		}

		void setting(ScrArg argQuizRecipeId)
		{
			exitBtn_?.gameObject.SetActive(true);

			// Locally scripted path: requires at least one addQuestion call first, uses a null
			// game id and zero gold per question.
			info_ = new Info(argQuizRecipeId.Str, quizQuestionIds_.Count, 0);
			questions_ = new Question[quizQuestionIds_.Count];
			quizParam_ = new QuizParam(null, argQuizRecipeId.Str);

			setupQuizParam(quizQuestionIds_);
			// Clearing the list makes the next addQuestion start a fresh set.
			quizQuestionIds_ = null;
		}

		/// <summary>
		/// Sends the start request and yields until the stream completes; the response replaces
		/// info_ and rebuilds questions_ from the server's question ids. TakeUntilDestroy also
		/// completes the stream when the object is destroyed.
		/// </summary>
		IEnumerator apiCallStart()
		{
			exitBtn_?.gameObject.SetActive(false);

			bool call_ = true;
			apiDisp_.Disposable =
				WebApi.Caller.api_questquiz_start_quiz(
					new Dictionary<string, object>{
						{"game_id", quizParam_.gameId},
						{"quest_quiz_recipe_id", quizParam_.quizRecipeId}
					}
				)
				.TakeUntilDestroy(gameObject)
				.Subscribe(
					(r) =>
					{
						info_ = new Info(quizParam_.quizRecipeId, r.Result);
						questions_ = new Question[r.Result.QuestionsCount];
						setupQuizParam(r.Result.QuestQuizQuestionIds.ToList());
					}
					,
					() => { call_ = false; }
				);

			while(call_)
			{
				yield return null;
			}
		}

		/// <summary>
		/// Reports the number of correct answers and, like apiCallStart, yields until the request
		/// stream completes; the response itself is unused.
		/// </summary>
		IEnumerator apiCallEnd()
		{
			bool call_ = true;
			apiDisp_.Disposable =
				WebApi.Caller.api_questquiz_end_quiz(
					new Dictionary<string, object>{
						{"game_id", quizParam_.gameId},
						{"quest_quiz_recipe_id", quizParam_.quizRecipeId},
						{"correct_answers_count", info_.answerList.Count(a => Info.AnswerType.Correct == a)},
					}
				)
				.TakeUntilDestroy(gameObject)
				.Subscribe(
					(r) =>
					{
					}
					,
					() => { call_ = false; }
				);

			while(call_)
			{
				yield return null;
			}
		}

		void updateUI()
		{
			// progress is zero-based, so the first question shows as 1.
			questionNum_.setValue(info_.progress + 1);
			rewardTotalNum_.setValue(info_.getCorrectRewardCount());
			rewardGetNum_.setValue(info_.rewardCount);
			life_.update(info_.life);
			// Shows one score slot per question without clearing; setScore then lights each slot's
			// correct or wrong mark, and None leaves both hidden.
			score_.resetup(info_.answerList.Length);

			for(int i = 0; i < info_.answerList.Length; ++i)
			{
				score_.setScore(i, info_.answerList[i]);
			}
		}

		/// <summary>
		/// Clears the question and labels, hides and locks the buttons and refills the timer bar,
		/// then redraws the counters from info_.
		/// </summary>
		void reset()
		{
			updateUI();
			questionsText_.text = string.Empty;

			foreach(var it in selectBtnList_)
			{
				it.setLabel(string.Empty);
			}

			setBtnEnabled(false);
			setBtnShow(false,-1);
			timer_.setRatio(1.0f);
		}

		void setInteractable(ScrArg argEnabled)
		{
			cg_.interactable = argEnabled.Bool;
			cg_.blocksRaycasts = argEnabled.Bool;
		}

		/// <summary>
		/// Maps a hashed script key to a sound id; the key is hashed by Util.convArgtoHash, so it
		/// must hash to soundTimeLimitAlert_g to replace the alert sound.
		/// </summary>
		void setSoundMap(ScrArg argKey, ScrArg argId)
		{
			uint k = Util.convArgtoHash(argKey);
			soundMap_[k] = argId.Str;
		}

		/// <summary>
		/// Plays the question at info_.progress; the script is expected to check param "continue"
		/// before calling it again.
		/// </summary>
		IEnumerator play()
		{
			reset();

			//---

			if(questions_.Length <= info_.progress)
			{
				Diagnostics.Error.stop("overfrow progress");
			}

			var cur = questions_[info_.progress];
		
			questionsText_.text = cur.question;

			for(int i = 0; i < selectBtnList_.Length; ++i)
			{
				// Buttons beyond the answer count get an empty label, which deactivates them.
				bool enb = i < cur.answers.Length;
				selectBtnList_[i].setupQuizBtn(!enb? string.Empty: cur.answers[i]);
			}

			selectIdx_ = -1;
			setBtnEnabled(true);
			setBtnShow(true, cur.answers.Length);

			bool timelimitAleat = false;

			int lastLeft = -1;

			// The timer animator's integer is first set to the full limit rounded up, then updated
			// each time the whole-second count changes.
			timerAnim_.SetInteger(timeCountDown_g, Mathf.CeilToInt(cur.timeLimit));
			timeCountDown_ = cur.timeLimit;
			playTimeCountDown_ = true;

			while(!toExit_)
			{
				// A click is checked before the timeout, so a selection made in the frame the
				// timer hits zero still counts.
				if(0 <= selectIdx_)
				{
					break;
				}

				// Example: a 10 s limit with 4.3 s left gives a rate of 0.43. The half-way alert
				// has already fired, and left is 5.
				float rate = PMath.Statics.divSafe(timeCountDown_, cur.timeLimit, 0.0f);

				if(!timelimitAleat && rate <= 0.5f)
				{
					timelimitAleat = true;
					playSE(soundMap_[soundTimeLimitAlert_g]);
				}

				int left = Mathf.CeilToInt(timeCountDown_);
				if(lastLeft != left)
				{
					lastLeft = left;
					timerAnim_.SetInteger(timeCountDown_g, lastLeft);
				}

				timer_.setRatio(Mathf.Clamp01(rate));

				// The countdown stopped at zero, so this is a timeout with selectIdx_ still -1.
				if(!playTimeCountDown_)
				{
					timerAnim_.SetInteger(timeCountDown_g, 0);
					break;
				}

				yield return null;
			}

			//---

			if(toExit_)
			{
				yield break;
			}

			// Stops the countdown so result_ keeps the time remaining at the moment of selection.
			playTimeCountDown_ = false;
			setBtnEnabled(false);

			setBtnResult(selectIdx_, cur.correctIdx);
			// A timeout leaves selectIdx_ at -1, which never equals correctIdx, so it counts as
			// wrong.
			bool correct = cur.correctIdx == selectIdx_;

			info_.answerList[info_.progress] = correct?
				Info.AnswerType.Correct: Info.AnswerType.Wrong;

			result_.setup((0 <= selectIdx_), selectIdx_, correct, timeCountDown_);

			rewardTotalNum_.setValue(info_.getCorrectRewardCount());
			rewardGetNum_.setValue(info_.rewardCount);
			if(!correct)
			{
				// Each wrong answer, including a timeout, costs one life, floored at 0.
				info_.life = Mathf.Clamp(--info_.life, 0,info_.lifeMax);
			}
			info_.progress += 1;

			// Keeps progress from passing questionCount, so isContinue returns false after the
			// last question.
			if(info_.questionCount <= info_.progress)
			{
				info_.progress = info_.questionCount;
			}
		}

		void playEffect(ScrArg argKey)
		{
			anim_.SetTrigger(argKey.Str);
		}

		void playEffect(ScrArg argKey, ScrArg argType, ScrArg argValue)
		{
			// Unknown type strings are ignored, and matching is case-insensitive.
			switch(argType.Str.ToLower())
			{
				case ("trigger"):	anim_.SetTrigger(argKey.Str);			break;
				case ("bool"):		anim_.SetBool(argKey.Str, argValue.Bool); break;
				case ("int"):		anim_.SetInteger(argKey.Str, argValue.I32); break;
				case ("float"):		anim_.SetFloat(argKey.Str, argValue.F); break;
			}
		}

		[SuppressMessage("ReSharper", "CyclomaticComplexity",
			Justification = "形式自体は単純な条件分岐のため、性能影響も含めてネストを深くする方が望ましくない。")]
		ScrArg param(ScrArg target)
		{
			switch(target.Str.ToLower())
			{
				case("isanswer"):		return ScrArg.ret(result_.IsAnswer);
				case("selectidx"):		return ScrArg.ret(result_.SelectIdx);
				case("iscorrect"):		return ScrArg.ret(result_.IsCorrect);
				case("timer"):			return ScrArg.ret(result_.Timer);

				case("progress"):		return ScrArg.ret(info_.progress);

				case("life"):			return ScrArg.ret(info_.life);
				case("lifemax"):		return ScrArg.ret(info_.lifeMax);

				case("correctcount"):	return ScrArg.ret(info_.answerList.Count(a => Info.AnswerType.Correct == a));
				case("answercount"):	return ScrArg.ret(info_.progress < questions_.Length? questions_[info_.progress].answers.Length: 0);

				case("questioncount"):	return ScrArg.ret(info_.questionCount);

				case("continue"):		return ScrArg.ret(info_.isContinue());
				case("exit"):		return ScrArg.ret(toExit_);
			}

			// Unrecognised targets return 0.
			return ScrArg.ret(0);
		}

		//---

		[Serializable]
		class Gauge
		{
			[SerializeField] RectTransform body_;
			[SerializeField] UIImageEx bar_;
			[SerializeField] float width_;
			[SerializeField] float sepRatio_;
			[SerializeField] Color color0_ = Color.white;
			[SerializeField] Color color1_ = Color.white;

			/// <summary>
			/// Scales the bar width linearly, e.g. width_ 300 at ratio 0.4 gives 120, and switches
			/// to color0_ below sepRatio_.
			/// </summary>
			public void setRatio(float ratio)
			{
				var sd = body_.sizeDelta;
				sd.x = width_ * ratio;
				body_.sizeDelta = sd;

				if(null != bar_)
				{
					bar_.color = ratio < sepRatio_? color0_: color1_;
				}
			}
		}

		[Serializable]
		class Life
		{
			[Serializable]
			class Body
			{
				[SerializeField] GameObject root_;
				[SerializeField] GameObject on_;
				[SerializeField] GameObject off_;

				public GameObject Root { get { return	root_; } }
	
				public void setup(bool b)
				{
					root_?.SetActive(b);
				}

				public void update(bool b)
				{
					on_?.SetActive(b);

					off_?.SetActive(!b);
				}
			}

			[SerializeField] Body[] body_;

			/// <summary>
			/// Activates the first num life icons and moves every icon's root to the end of its
			/// sibling list in array order.
			/// </summary>
			public void setup(int num)
			{
				for(int i = 0; i < body_.Length; ++i)
				{
					body_[i].setup(i < num);

					var root = body_[i].Root;
					if(ReferenceEquals(root, null))
					{
						continue;
					}
					root.transform.SetAsLastSibling();
				}
			}


			public void update(int num)
			{
				for(int i = 0; i < body_.Length; ++i)
				{
					bool isOn = i < num;
					body_[i].update(isOn);

					// Unlit icons request their own array index, while lit ones request an index
					// offset by the array length, which Unity clamps to the end of the sibling
					// list when it is out of range.
					int siblingIdx = i;
					if(isOn)
					{
						siblingIdx += body_.Length;
					}

					var root = body_[i].Root;
					if(ReferenceEquals(root, null))
					{
						continue;
					}
					root.transform.SetSiblingIndex(siblingIdx);
				}
			}
		}

		[Serializable]
		class Score
		{
			[Serializable]
			class Body
			{
				[SerializeField] GameObject root_;
				[SerializeField] GameObject success_;
				[SerializeField] GameObject failed_;

				public void setup(bool enabled, bool clear)
				{
					root_.SetActive(enabled);

					if(clear)
					{
						success_.SetActive(false);
						failed_.SetActive(false);
					}
				}

				public void setScore(Info.AnswerType score)
				{
					success_.SetActive(Info.AnswerType.Correct == score);
					failed_.SetActive(Info.AnswerType.Wrong == score);
				}
			}

			[SerializeField] Body[] body_;

			/// <summary>
			/// Enables the first count slots; clear also hides both marks, so a reused slot starts
			/// blank.
			/// </summary>
			public void resetup(int count, bool clear = false)
			{
				for(int i = 0; i < body_.Length; ++i)
				{
					body_[i].setup(i < count, clear);
				}
			}

			/// <summary>
			/// Indexes outside the slot array are ignored, so more questions than slots still
			/// works.
			/// </summary>
			public void setScore(int idx, Info.AnswerType score)
			{
				if(idx < 0 || body_.Length <= idx)
				{
					return;
				}

				body_[idx].setScore(score);
			}
		}

		//---

		class Question
		{
			public readonly string question;
			public readonly string[] answers;
			public readonly int correctIdx;
			public readonly long timeLimit;

			public Question(string question, string[] answers, int correctIdx, long timeLimit)
			{
				this.question = question;
				this.answers = answers;
				this.correctIdx = correctIdx;
				this.timeLimit = timeLimit;
			}
		}

		class Info
		{
			public enum AnswerType
			{
				None,
				Correct,
				Wrong,
			}

			public int life;
			public int lifeMax;
			public AnswerType[] answerList;
			public int progress;
			public int questionCount;
			public int rewardCount;

			public Info(string recipeId, WebApi.Decoder.Api.Questquiz.StartQuiz.ResultType result)
			{
				Quest_Quiz_RecipeTableAccessor recipeTable = Quest_Quiz_RecipeTableAccessor.Instance;
				Quest_Quiz_QuestionTableAccessor qeustionTable = Quest_Quiz_QuestionTableAccessor.Instance;
				life = recipeTable.getLife(recipeId);
				lifeMax = recipeTable.getLife(recipeId);
				answerList = new AnswerType[result.QuestionsCount];
				progress = 0;
				questionCount = (int)result.QuestionsCount;
				rewardCount = (int)result.GoldPerQuestion;
			}

			public Info(string recipeId, int questionsCount, int goldPerQuestion)
			{
				Quest_Quiz_RecipeTableAccessor recipeTable = Quest_Quiz_RecipeTableAccessor.Instance;
				Quest_Quiz_QuestionTableAccessor qeustionTable = Quest_Quiz_QuestionTableAccessor.Instance;
				life = recipeTable.getLife(recipeId);
				lifeMax = recipeTable.getLife(recipeId);
				answerList = new AnswerType[questionsCount];
				progress = 0;
				questionCount = questionsCount;
				rewardCount = goldPerQuestion;
			}

			public bool isContinue()
			{
				// Play continues only while some life remains and unanswered questions are left.
				return 0 < life && progress < questionCount;
			}

			public int getCorrectRewardCount()
			{
				// Gold per question times correct answers, e.g. 5 gold and 3 correct gives 15.
				return rewardCount * answerList.Count(a => a == AnswerType.Correct);
			}
		}

		/// <summary>
		/// Holds the outcome of the last play call for param. It is a mutable struct kept in a
		/// field, so setup changes it in place.
		/// </summary>
		struct Result
		{
			public bool IsAnswer { get; private set; }
			public int SelectIdx { get; private set; }
			public bool IsCorrect { get; private set; }
			public float Timer { get; private set; }

			public void setup(bool isAnswer, int selectIdx, bool isCorrect, float timer)
			{
				IsAnswer = isAnswer;
				SelectIdx = selectIdx;
				IsCorrect = isCorrect;
				Timer = timer;
			}
		}
	}
}
