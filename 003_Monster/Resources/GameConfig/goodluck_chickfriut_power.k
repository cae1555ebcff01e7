ID	name	power2	power3	power4	power5	rate1	rate2	icon
1		0	5	10	20			fruit_1
2		0	5	10	20			fruit_2
3		0	5	10	20			fruit_3
4		0	5	10	20			fruit_4
5		0	5	10	20			fruit_5
6		0	5	10	20			fruit_6
7		0	5	10	20			fruit_7
8		0	5	10	20			fruit_8
