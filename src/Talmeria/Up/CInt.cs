/*
 * Keeps an int encoded in memory beside an MD5 digest of its plain bytes, so a change to the
 * stored field shows up when it is read. The setter digests the value, bit-inverts it and XORs it
 * with a fixed string's hash code. The getter reverses both steps, digests the result again and
 * returns -1 when the digests differ.
 */
using Talmeria.Up;
using UnityEngine;

namespace Talmeria.Up
{
/// <summary>
/// 用来避免内存注入攻击
/// </summary>
public struct CInt
{
    private int m_value;
    private string m_md5;

    public int Value
    {
        get
        {
            // An unset struct has no digest yet and reads as 0.
            if (null == m_md5)
            {
                return 0;
            }
            int value = m_value ^ "@P$%M!L^*S".GetHashCode();
            value = ~value;

            //对已返回值进行检测
            byte[] datas = System.BitConverter.GetBytes(value);
            Debug.LogError("bytes=" + datas);
            string newMd5 = SecurityManager.Instance.GetMd5Hash(datas);
            if (newMd5.Equals(m_md5))
            {
                return value;
            }

            Debug.LogError("== Memory Hacking ==");
            return -1;
        }

        set
        {
            //防止被直接破解(直接修改内存中的指定int变量的值)
            //记录MD5摘要用来校验是否被人为的修改过内存数据
            byte[] datas = System.BitConverter.GetBytes(value);
            Debug.LogError("bytes=" + datas);
            m_md5 = SecurityManager.Instance.GetMd5Hash(datas);

            //让该数取反，防止被直接修改
            m_value = ~value;

            //混合校验、把要保存的值与数异域一下，让字节数通常为负数
            m_value = m_value ^ "@P$%M!L^*S".GetHashCode();
        }
    }
}
}
