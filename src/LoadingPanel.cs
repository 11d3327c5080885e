/*
 * Shows one random loading-screen line when the panel starts: it picks a gameplay tip or quotation
 * from a Korean or an English list, depending on Cdata.lang, and splits it into body text and an
 * attribution. Start runs once, reads only Cdata.lang and the two labels, and keeps no state. The
 * split relies on each entry ending in "-" plus a tag or author, and on the text before it
 * containing only the hyphens meant to stay in the body.
 */
using UnityEngine;
/// <summary>
/// 로딩패널
/// </summary>
public class LoadingPanel : MonoBehaviour {
    /// <summary>
    /// Gets the text before the last '-' of the chosen entry.
    /// </summary>
    public UILabel txt_lbl; // 팁 및 텍스트
    /// <summary>
    /// Gets "- " plus the part after the last '-', usually the author or TIP tag.
    /// </summary>
    public UILabel cont_lbl; // 팁 및 텍스트

    /// <summary>
    /// 유니티 Start 메소드
    /// </summary>
    void Start() {
        // Initialised so the variable is definitely assigned before the language branch fills it.
        string txt = string.Empty;
        // Each element, including those built with +, is one entry; tips come first and end with
        // "- TIP", and the quotations after them end with "- " and an author.
        string[] txts_kr = new string[] {
            "메뉴 상단의 사람모양의 아이콘을 클릭하여 서버에 데이터를 저장하실 수 있습니다.\n- TIP",
            "부피가 작은 멀티 로켓은 제한없이 실을 수 있으나, 폭탄은 비행기마다 제한이 있습니다.- TIP",
            "멀티 로켓 아이템은 효용성이 높은만큼 값이 비쌉니다. - TIP",
            "회전 버튼을 사용하여 총알과 비행기를 피할 수 있습니다. - TIP",
            "크기가 작은 비행기는 속도는 빠르지만 HP가 작습니다. - TIP",
            "크기가 큰 비행기는 총 데미지와 HP는 높지만 속도와 회전 속도가 느립니다. - TIP",
            "업그레이드는 당신의 비행기를 더욱더 강하게 만듭니다. - TIP",

            "죽음도 불사하며 죽어간 용사들의 용기를 과소평가하지 않는 것처럼, 우리 또한 용사들이 삶으로 보여준 용맹함을 잊지 말아야 합니다."
                + "- 존 F. 케네디",
            "평화는 전쟁의 위험으로부터 자유로운 고유의 영예와 영광을 가지지 않던가?- 시라쿠사의 헤르모크라테스",
            "핵전쟁에서 이기는 방법은 그것이 절대로 시작되지 않게 하는 것이다.- 오마 브래들리",
            "평화를 원하거든 전쟁을 대비하라.- 플라비우스 베게티우스 레나투스",
            "평화는 전쟁이 없는 상태가 아니라 강인한 성격에서 비롯된 미덕이다.- 바뤼흐 스피노자",
            "죽음을 각오한 이 투쟁에는 전방이 따로 없다."
                + " 제국주의에 맞서 싸운 그 어떤 나라의 승리도 우리의 승리인 것처럼, 패배도 우리 모두의 패배이다.- 체 게바라",
            "비폭력은 인류가 활용할 수 있는 가장 강력한 힘이다.- 마하트마 간디",
            "전쟁이 정말 끔찍하다는 것은 다행이다. 아니면 전쟁이 좋아질지도 모르므로.- 로버트 에드워드 리",
            "성실함의 잣대로 스스로를 평가하라,"
                + " 그리고 관대함의 잣대로 남들을 평가하라.- 존 미첼 메이슨",
            "노력 없이 쓰인 글은 대개 감흥 없이 읽힌다.- 사무엘 존슨",
            "준비 여부에 관계 없이,"
                + " 열망을 실현하기 위한 명확한 계획을 세우고 즉시 착수하여 그 계획을 실행에 옮겨라.- 나폴레온 힐",
            "지성을 다하는 것이 곧 천도(天道)다- 맹자",
            "가장 위대한 영광은 한 번도 실패하지 않음이 아니라 실패할 때마다 다시 일어서는 데에 있다.- 공자",
            "당신이 열정의 대상이라면 창문을 박차고 뛰어내려라."
                + " 열정을 느낀다면 그것에서 도망쳐라. 열정은 지나고 지루함은 남는다.- 가브리엘(코코)샤넬",
            "아무런 위험을 감수하지 않는다면"
                + " 더 큰 위험을 감수하게 될 것이다.- 에리카 종",
            "단 당신이 성공을 위해 자신과 가족이 치뤄야 할"
                + " 대가를 인정하면 사소한 아픔, 경쟁자의 압력, 일시적 실패는 감내할 수 있다.- 빈센트 롬바르디",
            "전술은 간단하다. 적이 어디 있는지 알아내고,"
                + " 가능한 한 신속히 그에게 다가가라. 최대한 세게 그를 치고, 계속 나아가라."
                + " - 율리시스 S. 그랜트",
            "완전한 파멸로 치닫는 재난적인 경우가 아니면,"
                + " 전쟁은 그 자체가 목적이 아니다. 원하는 것은 평화이다."
                + " 전쟁을 시작할 때보다 나은 평화."
                +" -로이스 맥마스터 부욜"
        };

        // The English list is shorter than the Korean one, so the two sets of entries do not line
        // up by index.
        string[] txts_en_us = new string[] {
            "User user icon in menu, you can save your data to server. -TIP",
            "Small multi rockets can be loaded unlimited, but bomb is not. -TIP",
            "Multi Rocket is effective weapon, but it is expensive. -TIP",
            "Use 'ROTATE BUTTON' to avoid bullet and enermy crash. -TIP",
            "Upgrade your own plane and destroy strong enemy planes. -TIP",

            "For without belittling the courage with which men have died,"
                + " we should not forget those acts of courage with which men have lived.- John F. Kennedy",
            "Has not peace honours and glories of her own unattended by the dangers of war?- Hermocrates of Syracuse",
            "The way to win an atomic war is to make certain it never starts.- Omar Bradley",
            "Let him who desires peace prepare for war.- Flavius Vegetius Renatus",
            "Peace is not the absence of war, but a virtue based on strength of character.- Baruch Spinoza",
            "There are no frontiers in this struggle to the death... A victory for any"
                + " country against imperialism is our victory, just as any country's defeat is a defeat for all.- Ernesto Che Guevara",
            "Nonviolence is the greatest force at the disposal of mankind.- Mahatma Gandhi",
            "It is well that war is so terrible - otherwise we would grow too fond of it.- Robert E. Lee",
            "Judge thyself with the judgment of sincerity, and thou will judge others with the judgment of charity.- John Mitchell Mason",
            "What is written without effort is in general read without pleasure.- Samuel Johnson",
            "Create a definite plan for carrying out your desire and begin at once, whether you are"
                + " ready or not, to put this plan into action."
                + "- Napoleon Hill",
            "Sincerity is the way of Heaven.- Mencius",
            "Our greatest glory is not in never falling, but in rising every time we fall.- Confucius",
            "Jump out the window if you are the object of passion."
                + " Flee it if you feel it. Passion goes, boredom remains.- Gabriel Coco Chanel",
            "If you don't risk anything you risk even more.- Erica Jong",
            "Once you agree upon the price you and your family must pay for success,"
                + " it enables you to ignore the minor hurts, the opponent's pressure, and the temporary failures.- Vincent Lombardi",
            "The art of war is simple enough."
                + " Find out where your enemy is. Get at him as soon as you can."
                + " Strike him as hard as you can, and keep moving on."
                + " - Ulysses S. Grant",
            "War is not its own end, except in some catastrophic"
                + " slide into absolute damnation. It's peace that's wanted."
                + " Some better peace than the one you started with."
                + " -Lois McMaster Bujold"
        };

        // 언어별 팁, 명언을 출력
        if(Cdata.lang == Cdata.Lang.kr) {
            // Random.Range with int arguments excludes the upper bound, so any index from 0 to
            // Length-1 is possible.
            txt = txts_kr[Random.Range(0, txts_kr.Length)];
        } else { // 영어
            // Any value of Cdata.lang other than kr, not only English, falls through to this list.
            txt = txts_en_us[Random.Range(0, txts_en_us.Length)];
        }

        // Returns before any label is written, so both labels keep their scene values.
        if(string.Empty.Equals(txt)) {
            return;
        }
        
        // Splits on every '-'; the last piece is the author, the pieces before it are the text.
        string[] t = txt.Split(new char[] { '-' }, System.StringSplitOptions.RemoveEmptyEntries);
        // Set first so an entry that splits into a single piece still shows all of its text.
        txt_lbl.text = t[0];
        // Entries without a '-' leave cont_lbl as set in the scene.
        if(t.Length > 1) {
            // Rejoins every piece except the last with "-", restoring hyphens inside the body. For
            // example, the English entry "It is well that war is so terrible - otherwise we would
            // grow too fond of it.- Robert E. Lee" splits into three pieces, and joining the first
            // two gives back the sentence with its inner " - ".
            txt_lbl.text = string.Join("-", t, 0, t.Length - 1);
            // Pieces keep the spaces around each '-', so "...- TIP" gives the last piece " TIP"
            // and the label reads "-  TIP" with two spaces. The first Korean tip also leaves its
            // "\n" at the end of the body text.
            cont_lbl.text = "- " + t[t.Length - 1];
        }
    }
}
